/*
 * Tests two library parts outside any scene: Randomizer's draws and MouseEventSystem's pointer
 * gestures. The assembly attribute makes every test in the assembly run one at a time, so the
 * static Play and StandIn state is never shared by two tests at once. TwoClicks builds a throwaway
 * button, sends it two presses through StandIn, and returns the events it raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameworkTests
{
    [Fact]
    public void RandomizerDrawsWithoutRepeatUntilRefill()
    {
        // With false as the third argument, five draws from 1 to 5 give each value once, and a
        // sixth draw throws.
        var once = new Randomizer(1, 5, false);
        var drawn = new HashSet<int>();
        for (int i = 0; i < 5; i++)
        {
            Assert.True(drawn.Add(once.getRandom()));
        }
        Assert.Equal(new HashSet<int> { 1, 2, 3, 4, 5 }, drawn);
        Assert.ThrowsAny<Exception>(() => once.getRandom());

        // With the default arguments, each set of three draws gives 1, 2 and 3 once each, and the
        // last draw of a set must equal randomRule.getLastBlock().
        var bag = new Randomizer(1, 3);
        for (int round = 0; round < 3; round++)
        {
            var seen = new HashSet<int> { bag.getRandom(), bag.getRandom() };
            int last = bag.getRandom();
            Assert.True(seen.Add(last));
            Assert.Equal(last, bag.randomRule.getLastBlock());
        }

        // plain draws: pairs in a row repeat (a no-repeat bag would never give one)
        var plain = new Randomizer(1, 2);
        // Over 20 pairs drawn from the values 1 and 2, at least one pair must match.
        bool repeated = false;
        for (int i = 0; i < 20; i++)
        {
            repeated |= plain.getRandom(true) == plain.getRandom(true);
        }
        Assert.True(repeated);
        Assert.Equal(2, new HashSet<int> { plain.getRandom(), plain.getRandom() }.Count);

        // The range 1 to 0 holds no value, so the first draw throws.
        Assert.ThrowsAny<Exception>(() => new Randomizer(1, 0, true).getRandom());
    }

    // two clicks through the engine's pointer, the second one `pause` seconds after the first
    private static List<MouseEventType> TwoClicks(bool doubleClick, float pause)
    {
        // The button sits at (500, 500) with a 2D box collider, and the pointer is placed on it so
        // that each press hits it.
        var events = new List<MouseEventType>();
        var button = new GameObject("button");
        button.transform.position = new Vector3(500, 500, 0);
        button.AddComponent<BoxCollider2D>();
        var mouse = button.AddComponent<MouseEventSystem>();
        mouse.hasDoubleClick = doubleClick;
        mouse.MouseEvent += (target, type) => events.Add(type);
        StandIn.Pointer = button.transform.position;
        // Each pass is press, frame, release, frame, then pause seconds of run time. The button is
        // destroyed with DestroyImmediate before returning, so it is gone from the scene at once.
        for (int i = 0; i < 2; i++)
        {
            StandIn.Press();
            StandIn.Frame();
            StandIn.Release();
            StandIn.Frame();
            StandIn.Run(pause);
        }
        UnityEngine.Object.DestroyImmediate(button);
        return events;
    }

    [Fact]
    public void MouseEventSystemTurnsMessagesIntoGestures()
    {
        var D = MouseEventType.DOWN;
        var U = MouseEventType.UP;
        var C = MouseEventType.CLICK;
        // A 0.1 s gap adds DOUBLE_CLICK after the second CLICK; a 0.5 s gap does not, and neither
        // does any gap with hasDoubleClick off.
        Assert.Equal(new[] { D, U, C, D, U, C, MouseEventType.DOUBLE_CLICK }, TwoClicks(true, 0.1f));
        Assert.Equal(new[] { D, U, C, D, U, C }, TwoClicks(true, 0.5f));
        Assert.Equal(new[] { D, U, C, D, U, C }, TwoClicks(false, 0.1f));
    }
}
