/*
 * xUnit tests that play the Birdie_L2 scene. Fly steers the bird by pressing and releasing the
 * pointer each step toward the next gate's gap. The tests then check the result, the sounds, the
 * bird's position and the close button's return to the chapter screen.
 */
using System;
using System.Linq;
using UnityEngine;
using EduUtils.Interface.InterfacePlayList;
using Xunit;

public class BirdieTests
{
    static float BirdY { get { return Play.Find("bird").transform.position.y; } }

    // Flies the bird until the condition holds or it crashes; returns where it last was.
    static Vector3 Fly(Func<bool> until)
    {
        StandIn.Pointer = new Vector3(-5, 3);
        float last = BirdY;
        bool pressed = false;
        Vector3 bird = Vector3.zero;
        Assert.True(Play.Until(() =>
        {
            if (until()) return true;
            // aims at the gap of the next gate ahead; presses when the bird is slower upward than that asks
            bird = Play.Find("bird").transform.position;
            // Divides by 0.02, treating that as the time between two calls of the check.
            float speed = (bird.y - last) / 0.02f;
            // Picks the gate with the smallest x among those still right of x = -1.
            GameObject gate = Enumerable.Range(0, 4).Select(k => Play.Find("gate" + k)).Where(g => g != null && g.transform.position.x > -1)
                .OrderBy(g => g.transform.position.x).FirstOrDefault();
            // When no gate is found, the bird aims at y = 0.
            float target = gate == null ? 0 : gate.transform.position.y;
            last = bird.y;
            // The desired upward speed is 3 times the gap's height above the bird, clamped to ±4,
            // minus 2. For example, a gap 2 above gives 4 - 2 = 2, so the bird presses when it
            // climbs slower than 2. A press is never repeated on the next call, so presses and
            // releases alternate.
            pressed = !pressed && speed < Mathf.Clamp(3 * (target - bird.y), -4, 4) - 2;
            if (pressed) StandIn.Press(); else StandIn.Release();
            return Play.Sounds.Contains("badFX");
        }, 10));
        // Releases the pointer and runs one frame, so no press is left held when Fly returns.
        StandIn.Release();
        StandIn.Frame();
        return bird;
    }

    [Fact]
    public void BirdFliesThroughEveryGapAndAway()
    {
        Play.Start("Birdie_L2");
        Vector3 bird = Fly(() => Play.Over);
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Contains("goodFX", Play.Sounds);
        Assert.True(bird.x > 9 && bird.y > 7); // flown off along its path
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void BirdLeftFallingJustBeforeTheMapEndsLoses()
    {
        Play.Start("Birdie_L2");
        // Steering stops once the map has scrolled past x = -127, and the bird is then left
        // falling.
        Fly(() => Play.Find("map").transform.position.x < -127);
        Assert.True(Play.Until(() => Play.Over, 3));
        Assert.Equal("FAIL", Play.Result);
        Assert.DoesNotContain("goodFX", Play.Sounds);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void BirdLeftFallingHitsTheGroundAndFalls()
    {
        Play.Start("Birdie_L2");
        Assert.True(Play.Until(() => Play.Sounds.Contains("badFX"), 3));
        float y = BirdY;
        // Once on the ground, the bird keeps the same height for 0.9 s without the game ending.
        // The game must then end within 0.2 s more.
        Play.Wait(0.9f);
        Assert.Equal(y, BirdY);
        Assert.False(Play.Over);
        Assert.True(Play.Until(() => Play.Over, 0.2f));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void CloseButtonGoesBackToTheChapterScreen()
    {
        Play.Start("Birdie_L2");
        ActionList.currentChapterIndex = 2;
        Chapter chapter = ActionList.currentChapter;
        // Points the chapter at the action after this scene's own action.
        chapter.currentIndex = chapter.actions.FindIndex(a => a.scene == "Birdie_L2") + 1;
        Play.Click("closeButton");
        Assert.True(Play.Until(() => Play.Find("chapter2") != null, 0.1f));
        // The chapter screen places its indicator on MainStepper.
        Assert.Equal(Play.Find("chapter2/MainStepper").transform.position, Play.Find("indicator").transform.position);
        Assert.False(Play.Over);
        Assert.Empty(Play.Exceptions);
    }
}
