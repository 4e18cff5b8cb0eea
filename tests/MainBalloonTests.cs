/*
 * Plays the MainBalloon scene, where a voice asks for fewer, as many or more balloons than one
 * character holds, and the player adds balloons to the other character with a plus button and then
 * checks. Voice splits the voice sound's name at its underscore, Balloons counts the active
 * balloons of a holder, and Give clicks a plus button n times. One test plays five correct rounds;
 * the other makes three wrong checks until the game ends with FAIL.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MainBalloonTests
{
    /// <summary>
    /// Counts the active children of the holder object, for example nanoBalloons.
    /// </summary>
    static int Balloons(string who) { return Play.Find(who + "Balloons").transform.Cast<Transform>().Count(b => b.gameObject.activeSelf); }

    static uint Face(string who) { return Play.Find(who).GetComponent<ObjectSequence>().CurrentChildIndex; }

    // The voice after the first `heard` sounds, as { fewer|asMany|more, who holds the balloons }, once it has ended.
    static string[] Voice(int heard)
    {
        string voice = null;
        // The voice is the first sound after heard whose name contains an underscore, so more_nano
        // would give { more, nano }. The 2 s wait lets the voice end before the caller acts.
        Assert.True(Play.Until(() => (voice = Play.Sounds.Skip(heard).FirstOrDefault(s => s.Contains('_'))) != null, 5));
        Play.Wait(2);
        return voice.Split('_');
    }

    static string Other(string who) { return who == "nano" ? "brarilin" : "nano"; }

    static void Give(string who, int n)
    {
        // Only the first letter is capitalised: nano gives pluszNanoB and brarilin gives
        // pluszBrarilinB.
        string button = "plusz" + char.ToUpper(who[0]) + who.Substring(1) + "B";
        for (int i = 0; i < n; i++) Play.Click(button);
        Assert.Equal(n, Balloons(who));
    }

    [Fact]
    public void PlayerGivesWhatTheVoiceAsksFiveTimes()
    {
        Play.Start("MainBalloon", true, 4);
        // These clicks come before the first question and must add nothing, because the other
        // holder is checked for 0 below.
        Play.Click("pluszNanoB");
        Play.Click("pluszBrarilinB");
        for (int round = 0; round < 5; round++)
        {
            string[] ask = Voice(Play.Sounds.Length);
            string other = Other(ask[1]);
            // held is the count the voice refers to; the asked-about character must show frame 1.
            int held = Balloons(ask[1]);
            Assert.Equal(0, Balloons(other));
            Assert.Equal(1u, Face(ask[1]));
            if (round == 0)
            {
                int heard = Play.Sounds.Length;
                Play.Click("reloadSound");
                Assert.Equal(ask, Voice(heard));
                // Reaching heard + 1 means the replayed voice is the only new sound, so a check
                // with no balloons given plays nothing.
                Play.Click("checkButt");
                Assert.Equal(heard + 1, Play.Sounds.Length);
            }
            // fewer asks for held - 1, asMany for held and more for held + 1; for example, with
            // held 3 these are 2, 3 and 4.
            Give(other, ask[0] == "fewer" ? held - 1 : ask[0] == "asMany" ? held : held + 1);
            int before = Play.Sounds.Length;
            Play.Click("checkButt");
            // Single throws unless the check adds exactly one sound.
            Assert.Equal("goodFX", Play.Sounds.Skip(before).Single());
            if (round < 4)
            {
                // After every round but the last, the character who was given balloons shows frame
                // 1.
                Assert.Equal(1u, Face(other));
            }
        }
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeWrongChecksLoseTheGame()
    {
        Play.Start("MainBalloon", seed: 2);
        string[] ask = Voice(0);
        string other = Other(ask[1]);
        int held = Balloons(ask[1]);
        // A check before any balloon is given plays no badFX and costs no life.
        Play.Click("checkButt");
        Assert.DoesNotContain("badFX", Play.Sounds);
        // Each answer is off for its question: more gets 1, fewer gets held and asMany gets held +
        // 1. With held 3, these give 1, 3 and 4 where 4, 2 and 3 are wanted.
        Give(other, ask[0] == "more" ? 1 : ask[0] == "fewer" ? held : held + 1);
        // Each wrong check removes life2, then life1, then life0, and the other face shows frame 2
        // while any life remains.
        for (int life = 2; life >= 0; life--)
        {
            Assert.False(Play.Over);
            Play.Click("checkButt");
            Assert.Null(Play.Find("lives/life" + life));
            if (life > 0)
            {
                Assert.Equal(2u, Face(other));
                Assert.NotNull(Play.Find("lives/life" + (life - 1)));
            }
        }
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
