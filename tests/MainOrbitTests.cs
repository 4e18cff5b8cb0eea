/*
 * Drives the MainOrbit scene through Play as a player would, and checks its sounds, lives and
 * result. Standing compares the eight planet positions with the eight orbit positions to find
 * which orbits have a planet resting on them. Arrived waits until exactly one orbit does, and that
 * orbit is where a round starts. The success test places both neighbours of that orbit for five
 * rounds. The failure test spends all three lives on orbits other than n and n - 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainOrbitTests
{
    // The orbits that a lower planet has come down onto and stands on.
    static int[] Standing()
    {
        Vector3[] planets = Enumerable.Range(0, 8).Select(p => Play.Find("planet" + p).transform.position).ToArray();
        return Enumerable.Range(0, 8).Where(k =>
        {
            Vector3 orbit = Play.Find("orbits/" + k).transform.position;
            // A planet stands on an orbit when its x is within 0.01 of the orbit's x and its y is
            // from 0.3 below to 0.001 above the orbit's y. A planet at orbit.y - 0.2 counts; one
            // at orbit.y + 0.01 does not.
            return planets.Any(p => Mathf.Abs(p.x - orbit.x) < 0.01f && p.y <= orbit.y + 0.001f && p.y > orbit.y - 0.3f);
        }).ToArray();
    }

    // The orbit the round's planet stopped on.
    static int Arrived()
    {
        int[] on = null;
        // Polls for up to 10 seconds. The lambda keeps the last scan, so the value read next is
        // the one that held exactly one orbit.
        Assert.True(Play.Until(() => (on = Standing()).Length == 1, 10));
        return on[0];
    }

    [Fact]
    public void PlayerPutsBothNeighboursOnTheirOrbitsFiveRounds()
    {
        Play.Start("MainOrbit", hard: true, seed: 2);
        for (int round = 0; round < 5; round++)
        {
            int n = Arrived();
            if (round == 0)
            {
                int heard = Play.Sounds.Length;
                Play.Click("planets8/" + n);
                // Only the sounds heard after this click are compared, so clicking the arrived
                // planet itself must give badFX and nothing else.
                Assert.Equal(new[] { "badFX" }, Play.Sounds.Skip(heard));
            }
            foreach (int side in new[] { n + 1, n - 1 })
            {
                int heard = Play.Sounds.Length;
                Play.Click("planets8/" + side);
                Play.Click("orbits/" + side);
                // Clicking a neighbour planet and then its orbit must give exactly clickFX and
                // then goodFX.
                Assert.Equal(new[] { "clickFX", "goodFX" }, Play.Sounds.Skip(heard));
                Assert.True(Play.Until(() => Standing().Contains(side), 5));
            }
            Assert.Equal(3, Standing().Length);
            Assert.False(Play.Over);
            // All three planets must leave the orbits within 4.5 seconds, so the next Arrived can
            // find a single one.
            Assert.True(Play.Until(() => Standing().Length == 0, 4.5f));
        }
        // The badFX click of round 0 must have left life2 in place.
        Assert.NotNull(Play.Find("lives/life2"));
        Assert.True(Play.Until(() => Play.Over, 5));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeWrongOrbitsCostAllLives()
    {
        Play.Start("MainOrbit", seed: 1);
        int n = Arrived();
        // Lists every orbit except the arrived one and n - 1. With n = 3 this gives 0, 1, 4, 5, 6,
        // 7, and the test uses the first three.
        int[] wrong = Enumerable.Range(0, 8).Where(k => k != n && k != n - 1).ToArray();
        Play.Click("planets5/" + (n - 1));
        Play.Click("orbits/" + wrong[0]);
        Assert.Null(Play.Find("lives/life2"));
        // Clicking the same wrong orbit a second time must not cost a second life; the different
        // orbit wrong[1] does.
        Play.Click("orbits/" + wrong[0]);
        Assert.NotNull(Play.Find("lives/life1"));
        Play.Click("orbits/" + wrong[1]);
        Assert.Null(Play.Find("lives/life1"));
        // The selected planet must not have landed on any wrong orbit, so only the arrived orbit
        // still has a planet.
        Assert.Equal(new[] { n }, Standing());
        Assert.False(Play.Over);
        Play.Click("orbits/" + wrong[2]);
        Assert.True(Play.Until(() => Play.Over, 1));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
