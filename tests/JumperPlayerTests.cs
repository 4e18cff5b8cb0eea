/*
 * Plays the Jumper_L1 scene, where a sky click or Space starts a jump and the player becomes a
 * child of the platform it lands on. ClimbToMovingPlatform jumps to platforms 1 and 2, then times
 * the jump onto the moving platform3 by predicting where it will be. The tests cover reaching the
 * final platform, falling out when nothing is above, the vanishing platform1, platform3 pausing
 * while a LoadingScreen exists, and the close button's return to the chapter screen.
 */
using System;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Interface.InterfacePlayList;
using Xunit;

public class JumperPlayerTests
{
    static Transform Player { get { return Play.Find("player").transform; } }

    // A click in the sky (or Space), then the player leaves its platform; returns the platform it lands on
    // (null: game over).
    static string Jump(bool space = false)
    {
        if (space) Host.Key(0.02f, KeyCode.Space); else Host.Click(new Vector3(3, 2));
        // A jump must clear the player's parent within 1 s; it then ends within 10 s either by
        // landing, which sets a new parent, or by the game ending.
        Assert.True(Play.Until(() => Player.parent == null, 1));
        Assert.True(Play.Until(() => Play.Over || Player.parent != null, 10));
        // The landing platform's object name is returned, so callers compare names such as
        // platform1.
        return Play.Over ? null : Player.parent.name;
    }

    // Up to the moving platform: jumps when, going on as it goes, it will be over the player as the jump lands.
    static void ClimbToMovingPlatform()
    {
        Assert.Equal("platform1", Jump());
        Assert.Equal("platform2", Jump());
        Transform moving = Play.Find("platform3").transform;
        float last = moving.position.x;
        Assert.True(Play.Until(() =>
        {
            // The platform's velocity is its change in x since the last check divided by 0.02 s;
            // for example, a move from 1.00 to 1.04 gives v = 2.
            float x = moving.position.x, v = (x - last) / 0.02f;
            last = x;
            // The platform is projected 2.7 s ahead; with x 1 and v 2 it would be at 6.4, and the
            // jump starts when that point is within 0.3 of the player. A velocity of zero is
            // skipped because last starts equal to x.
            return v != 0 && Math.Abs(x + v * 2.7f - Player.position.x) < 0.3f;
        }, 20));
        Assert.Equal("platform3", Jump());
        // While the player rides platform3, its offset from the platform must stay the same to 3
        // decimals for a whole second.
        float offset = Player.position.x - moving.position.x;
        Play.Wait(1);
        Assert.Equal(offset, Player.position.x - moving.position.x, 3);
    }

    [Fact]
    public void PlayerClimbsToTheFinalPlatform()
    {
        Play.Start("Jumper_L1");
        Transform bar = Play.Find("bar").transform;
        float empty = bar.localPosition.y;
        ClimbToMovingPlatform();
        // The bar's local y must now exceed 0.3 times its starting value.
        Assert.True(bar.localPosition.y > empty * 0.3f);
        // The final jump starts with the player near x 0 and returns null because the game ends
        // with SUCCESS.
        Assert.True(Play.Until(() => Math.Abs(Player.position.x) < 0.3f, 20));
        Assert.Null(Jump());
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Contains("tadaFX", Play.Sounds);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void JumpWithNothingAboveFallsOutOfTheLevel()
    {
        Play.Start("Jumper_L1");
        ClimbToMovingPlatform();
        // This time the jump uses Space, from past x 3, and the game ends with FAIL.
        Assert.True(Play.Until(() => Player.position.x > 3, 20));
        Assert.Null(Jump(true));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void VanishingPlatformBurnsAfterThreeSecondsAndComesBack()
    {
        Play.Start("Jumper_L1");
        Assert.Equal("platform1", Jump());
        // After 3.5 s the player is still a child of platform1 at height 21.35, and within 3 s
        // more it is on platform0.
        Play.Wait(3.5f);
        Assert.Equal("platform1", Player.parent.name);
        Assert.Equal(21.35f, Player.position.y, 2);
        Assert.True(Play.Until(() => Player.parent.name == "platform0", 3));
        Assert.Equal("platform0", Jump());
        // After 6 s platform1 is back and can be landed on again.
        Play.Wait(6);
        Assert.Equal("platform1", Jump());
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void MovingPlatformWaitsWhileTheLoadingScreenShows()
    {
        Play.Start("Jumper_L1");
        Transform moving = Play.Find("platform3").transform;
        // While an object with LoadingScreen exists, platform3 holds its x. Destroy takes effect
        // at the end of the frame, so 0.1 s passes before the test checks that it moves again.
        GameObject loading = new GameObject("loading");
        loading.AddComponent<LoadingScreen>();
        Play.Wait(0.1f);
        float x = moving.position.x;
        Play.Wait(1);
        Assert.Equal(x, moving.position.x);
        UnityEngine.Object.Destroy(loading);
        Play.Wait(0.1f);
        Assert.NotEqual(x, moving.position.x);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void CloseButtonStepsTheChapterBack()
    {
        Play.Start("Jumper_L1");
        ActionList.currentChapterIndex = 2;
        ActionList.currentChapter.currentIndex = 7; // as the chapter screen leaves it when Jumper_L1 is played
        Play.Click("close");
        Assert.Equal("Capitol", Application.loadedLevelName);
        // Closing from index 7 of chapter 2 must leave the indicator on Birdie_L2.
        Assert.Equal(Play.Find("chapter2/Birdie_L2").transform.position, Play.Find("indicator").transform.position);
        // The click on close must not also start a jump.
        Assert.DoesNotContain("jumpFX", Play.Sounds);
        Assert.Empty(Play.Exceptions);
    }
}
