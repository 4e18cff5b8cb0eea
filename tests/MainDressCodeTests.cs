/*
 * Plays the MainDressCode scene, where three rows (sor1 to sor3) of five clothes move past the
 * zones r0 to r2, and clicking a zone stops the cloth in it. StopOn waits for a cloth of the
 * wanted kind to be centred in the zone and then clicks the zone. One test stops a good cloth in
 * every row for three rounds; the other stops bad clothes in row 0 until the game ends with FAIL.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class MainDressCodeTests
{
    /// <summary>
    /// Row r counts from 0, while the holder names start at sor1.
    /// </summary>
    static GameObject[] Row(int r) { return Enumerable.Range(0, 5).Select(k => Play.Find("sor" + (r + 1) + "/cloth" + k)).ToArray(); }

    static uint Seq(GameObject go) { return go.GetComponent<ObjectSequence>().CurrentChildIndex; }

    // Waits for a good (frame below 6) or bad cloth of row r to stand in the middle of the zone rN, then clicks the zone.
    static GameObject StopOn(int r, bool good)
    {
        GameObject zone = Play.Find("r" + r), cloth = null;
        // Frames below 6 are good, and a cloth within 0.025 of the zone's x counts as centred; the
        // wait allows 30 s.
        Assert.True(Play.Until(() => (cloth = Row(r).FirstOrDefault(c => c != null && Seq(c) < 6 == good
            && Mathf.Abs(c.transform.position.x - zone.transform.position.x) < 0.025f)) != null, 30));
        Play.Click(zone);
        Play.Wait(0.1f);
        return cloth;
    }

    [Fact]
    public void PlayerStopsEachRowOnAGoodClothForThreeRounds()
    {
        Play.Start("MainDressCode", seed: 1);
        for (int round = 0; round < 3; round++)
        {
            var stopped = new List<GameObject>();
            for (int r = 0; r < 3; r++)
            {
                int heard = Play.Sounds.Length;
                stopped.Add(StopOn(r, true));
                // A good stop plays clickFX and then goodFX, and sets the zone to frame 1.
                Assert.Equal(new[] { "clickFX", "goodFX" }, Play.Sounds.Skip(heard));
                Assert.Equal(1u, Seq(Play.Find("r" + r)));
            }
            // The three stopped clothes go inactive, which leaves 12 of the 15 row slots filled.
            Assert.True(Play.Until(() => stopped.All(c => !c.activeInHierarchy), 1));
            Assert.Equal(12, Enumerable.Range(0, 3).SelectMany(Row).Count(c => c != null));
            if (round < 2)
            {
                // Before the next round, every row must be full again and every zone back at frame
                // 0.
                Assert.True(Play.Until(() => Enumerable.Range(0, 3).All(r => Row(r).All(c => c != null) && Seq(Play.Find("r" + r)) == 0), 5));
            }
        }
        Assert.False(Play.Over);
        Assert.True(Play.Until(() => Play.Over, 2));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeBadClothesStoppedInTheZoneCostAllLives()
    {
        Play.Start("MainDressCode", seed: 2);
        for (int life = 2; life > 0; life--)
        {
            int heard = Play.Sounds.Length;
            StopOn(0, false);
            Play.Wait(0.5f);
            // A bad stop plays clickFX and then badFX, sets the zone to frame 2 and removes one
            // life; clicking the zone again sets it back to frame 0.
            Assert.Equal(new[] { "clickFX", "badFX" }, Play.Sounds.Skip(heard));
            Assert.Equal(2u, Seq(Play.Find("r0")));
            Assert.Null(Play.Find("lives/life" + life));
            Assert.NotNull(Play.Find("lives/life" + (life - 1)));
            Play.Click("r0");
            Assert.Equal(0u, Seq(Play.Find("r0")));
        }
        Assert.False(Play.Over);
        // The third bad stop ends the game at once, with no wait before the result is read.
        StopOn(0, false);
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
