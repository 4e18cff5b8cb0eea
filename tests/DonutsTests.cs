/*
 * Plays the Donuts scene, where clicking blocks lets a donut drop to Brarilin (toyBoy), whose
 * ObjectSequence frame shows his face. Watch adds every face frame seen while waiting to the
 * shared faces set, which Feed clears at the start of each level. One test feeds all seven donuts
 * and checks which levels showed frame 1. The other test drops the first donut past him, expects
 * frame 3 and a reset level, and then feeds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class DonutsTests
{
    /// <summary>
    /// The set is static and shared by both tests, so it only holds the current level's faces
    /// because Feed clears it first.
    /// </summary>
    static readonly HashSet<uint> faces = new HashSet<uint>();

    static uint Face { get { return Play.Find("toyBoy").GetComponent<ObjectSequence>().CurrentChildIndex; } }

    // Runs the game for a while and notes every face Brarilin showed.
    static bool Watch(Func<bool> until, float seconds)
    {
        // The face is recorded before the condition is checked, so the frame seen on the final
        // check is included.
        return Play.Until(() => { faces.Add(Face); return until(); }, seconds);
    }

    // The highest block under the donut, or null when none is left there.
    static GameObject BlockUnder(GameObject donut)
    {
        Vector3 d = donut.transform.position;
        // Only active siblings whose names start with block, that lie within 1.1 units of the
        // donut's x and below its centre, count. For example, a donut at x 2 takes blocks from x
        // 0.9 to x 3.1.
        return donut.transform.parent.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf && t.name.StartsWith("block") && Math.Abs(t.position.x - d.x) < 1.1f && t.position.y < d.y)
            .OrderByDescending(t => t.position.y).Select(t => t.gameObject).FirstOrDefault();
    }

    // Clicks the block under the donut until Brarilin has eaten it.
    static void Feed(int level)
    {
        faces.Clear();
        GameObject donut = Play.Find("donut" + level);
        // Each pass clicks the block under the donut, if there is one, then waits up to 1.5 s for
        // the donut to go inactive. A level that needs more than four passes fails the assert.
        for (int clicks = 0; donut.activeSelf; clicks++)
        {
            Assert.True(clicks < 4);
            GameObject block = BlockUnder(donut);
            if (block != null) Play.Click(block);
            Watch(() => !donut.activeSelf, 1.5f);
        }
        Assert.Equal("goodFX", Play.Sounds.Last());
        Assert.NotNull(Play.Find("stars(Clone)"));
        // Frame 2 must show within one second after the donut is eaten.
        Assert.True(Watch(() => Face == 2, 1));
    }

    [Fact]
    public void PlayerFeedsBrarilinSevenDonuts()
    {
        Play.Start("Donuts");
        for (int level = 1; level <= 7; level++)
        {
            Feed(level);
            // Frame 1 must have been seen in levels 4 and 6 and in no other level.
            Assert.Equal(level == 4 || level == 6, faces.Contains(1));
            if (level < 7) Assert.True(Play.Until(() => Play.Find("donut" + (level + 1)) != null, 3));
        }
        Assert.True(Play.Until(() => Play.Over, 2));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void DonutLostBelowMakesBrarilinSadAndTheLevelComesBack()
    {
        Play.Start("Donuts");
        GameObject donut = Play.Find("donut1");
        Vector3 start = donut.transform.position;
        // Clicking b0 removes it, and clicking block then loses the donut, which gives frame 3 and
        // badFX.
        Play.Click("b0");
        Assert.Null(Play.Find("b0"));
        Play.Click("block");
        Assert.True(Play.Until(() => Face == 3, 3));
        Assert.Equal("badFX", Play.Sounds.Last());
        // Both blocks come back; half a second later the face is at frame 0 and the donut is
        // within 0.05 of where it started.
        Assert.True(Play.Until(() => Play.Find("b0") != null && Play.Find("block") != null, 3));
        Play.Wait(0.5f);
        Assert.Equal(0u, Face);
        Assert.True((start - donut.transform.position).magnitude < 0.05f);
        Feed(1);
        Assert.True(Play.Until(() => Play.Find("donut2") != null, 3));
        Assert.False(Play.Over);
        Assert.Empty(Play.Exceptions);
    }
}
