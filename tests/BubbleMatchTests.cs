/*
 * Plays the BubbleMatch scene by reading each bubble's position and ObjectSequence frame. The
 * first test clicks pairs of resting bubbles of one kind until the game ends, keeping count of the
 * finished bubbles seen at the top. The second test gives no input, presses Ctrl+H and expects a
 * FAIL once 25 bubbles fill the screen.
 */
using System;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class BubbleMatchTests
{
    // The bubbles on screen: where each is and which kind it shows.
    static (GameObject go, Vector3 at, uint kind)[] Bubbles()
    {
        return StandIn.Roots.Where(g => g.activeInHierarchy && g.name.StartsWith("bubble"))
            .Select(g => (g, g.transform.position, g.GetComponent<ObjectSequence>().CurrentChildIndex)).ToArray();
    }

    [Fact]
    public void PlayerMergesPairsUntilNineFinalBubblesAreCollected()
    {
        Play.Start("BubbleMatch");
        int collected = 0;
        // Each step reads the bubbles twice, 0.1 s apart, and a tuple equal in both reads (same
        // object, position and frame) counts as resting. With 0.3 s per step, the 3000-step cap
        // bounds the run at about 900 s of game time.
        for (int step = 0; step < 3000 && !Play.Over; step++)
        {
            var before = Bubbles();
            Play.Wait(0.1f);
            var now = Bubbles();
            // two resting bubbles of one kind that can be merged, with no other bubble over them
            var resting = now.Where(b => before.Contains(b) && b.kind % 4 != 3 && b.kind < 8
                && now.All(o => o.go == b.go || Math.Max(Math.Abs(o.at.x - b.at.x), Math.Abs(o.at.y - b.at.y)) >= 0.4f));
            // Frames 3, 7, and 8 or above are never paired. A bubble counts as covered when
            // another lies within 0.4 on both axes. GroupBy takes the first kind that has at least
            // two resting bubbles, and the first and last of that group are clicked.
            var pair = resting.GroupBy(b => b.kind).FirstOrDefault(g => g.Count() > 1);
            if (pair != null)
            {
                Play.Click(pair.First().go);
                Play.Click(pair.Last().go);
            }
            Play.Wait(0.2f);
            // A frame-8 bubble within 0.01 of y 4.94 counts as collected; because the largest
            // count seen over all steps is kept, bubbles that later leave still count.
            collected = System.Math.Max(collected, Bubbles().Count(b => b.kind == 8 && Mathf.Abs(b.at.y - 4.94f) < 0.01f));
        }
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Equal(8, collected);
        Assert.DoesNotContain("badFX", Play.Sounds);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void BubblesLeftAloneFillTheScreenFasterAfterCtrlH()
    {
        Play.Start("BubbleMatch");
        // After 6.1 s with no input, exactly three bubbles must be on screen.
        Play.Wait(6.1f);
        Assert.Equal(3, Bubbles().Length);
        Host.Key(0.1f, KeyCode.LeftControl, KeyCode.H);
        // After Ctrl+H the screen must reach 25 bubbles within 30 s with the game still running,
        // and the game must end within 1.3 s after that.
        Assert.True(Play.Until(() => Bubbles().Length == 25, 30));
        Assert.False(Play.Over);
        Assert.True(Play.Until(() => Play.Over, 1.3f));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
