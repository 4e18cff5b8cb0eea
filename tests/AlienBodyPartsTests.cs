/*
 * xUnit tests that play the AlienBodyParts scene through Play. Each test reads the last sound to
 * learn the named part, finds the alien showing that frame, clicks aliens and waits, then checks
 * lives, frames, sounds and the final result.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class AlienBodyPartsTests
{
    // The voice names a part; the alien showing it is the parent of the frame of that name.
    static GameObject AlienShowing(string part) { return Play.Find(part).transform.parent.gameObject; }

    /// <summary>
    /// Returns the sequence of alien number i, where i runs from 0 to 5.
    /// </summary>
    static ObjectSequence Seq(int i) { return Play.Find("alien" + i).GetComponent<ObjectSequence>(); }

    [Fact]
    public void PlayerClicksTheNamedPartSixTimesAndEveryoneGetsDressed()
    {
        Play.Start("AlienBodyParts");
        for (int round = 0; round < 6; round++)
        {
            string voice = Play.Sounds.Last();
            GameObject alien = AlienShowing(voice);
            Play.Click(alien);
            Assert.Equal(voice, Play.Sounds.Last());
            // Play.Wait advances scene time by this many seconds before the next click.
            Play.Wait(13);
            if (round == 0)
            {
                Play.Click("reloadSound");
                Assert.Equal(voice, Play.Sounds.Last());
                // Clicks the first alien that is not the named one. One wrong answer removes
                // life2.
                Play.Click(Enumerable.Range(0, 6).Select(i => Seq(i).gameObject).First(a => a != alien));
                Assert.Null(Play.Find("life2"));
            }
            Play.Click(alien);
            Assert.Equal("goodFX", Play.Sounds.Last());
            Play.Wait(1.1f);
            Assert.Equal(voice + "Dressed", alien.GetComponent<ObjectSequence>().CurrentChild.name);
            Play.Wait(4.7f);
        }
        // Waits up to 5 s until all six aliens show a frame at an odd index.
        Assert.True(Play.Until(() => Enumerable.Range(0, 6).All(i => Seq(i).CurrentChildIndex % 2 == 1), 5));
        // A single mistake still leaves life1 on screen.
        Assert.NotNull(Play.Find("life1"));
        Assert.True(Play.Until(() => Play.Over, 5));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeWrongAliensLoseTheGame()
    {
        Play.Start("AlienBodyParts");
        GameObject alien = AlienShowing(Play.Sounds.Last());
        Play.Wait(13);
        // Clicks exactly three wrong aliens. Before each click the game must still be running, so
        // it ends only on the third.
        foreach (ObjectSequence other in Enumerable.Range(0, 6).Select(Seq).Where(s => s.gameObject != alien).Take(3))
        {
            Assert.False(Play.Over);
            Play.Click(other.gameObject);
        }
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
