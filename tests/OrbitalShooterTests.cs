using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OrbitalShooterTests
{
    static string Shows(GameObject go) { return go.GetComponent<SpriteRenderer>().sprite.name; }

    // Whether an orbiter at p is in the way of a shot from the cannon (at 0, 0) to `to`: touching the target,
    // or nearer than it and close to the line of fire.
    static bool InTheWay(Vector3 p, Vector3 to)
    {
        // u is how far along the line of fire p projects, clamped to 0..1, and to * u is the
        // nearest point on that line. For p (1, 1) and to (4, 0): u = 0.25, the nearest point is
        // (1, 0), and the distance 1 < 1.2 puts it in the way.
        float u = Math.Clamp((p.x * to.x + p.y * to.y) / (to.x * to.x + to.y * to.y), 0, 1);
        return Vector3.Distance(p, to) < 1 || p.magnitude < to.magnitude && Vector3.Distance(p, to * u) < 1.2f;
    }

    // The nearest full-grown orbiter showing (or not showing) the number, with no other orbiter in the way.
    static GameObject Target(bool right)
    {
        string number = Shows(Play.Find("number"));
        GameObject[] all = StandIn.Roots.Where(g => g.name.StartsWith("orbiter")).ToArray();
        // Only orbiters grown to a scale x above 0.99 count.
        return all.Where(o => (Shows(o) == number) == right && o.transform.localScale.x > 0.99f)
            .Where(o => !all.Any(x => x != o && InTheWay(x.transform.position, o.transform.position)))
            .OrderBy(o => o.transform.position.magnitude).FirstOrDefault();
    }

    // Aims at a target and fires; returns what sounded until the projectile was gone.
    static string[] Shoot(bool right)
    {
        GameObject target = null;
        Assert.True(Play.Until(() => (target = Target(right)) != null, 40));
        // Sounds heard before the shot are counted, so only the shot's sounds are returned.
        int heard = Play.Sounds.Length;
        Play.Click(target);
        Assert.True(Play.Until(() => Play.Find("projectile(Clone)") == null, 1));
        return Play.Sounds.Skip(heard).ToArray();
    }

    [Fact]
    public void PlayerHitsFifteenOrbitersShowingTheNumber()
    {
        Play.Start("OrbitalShooter", seed: 2);
        for (int hit = 0; hit < 15; hit++)
        {
            Assert.Contains("goodFX", Shoot(true));
            Assert.NotNull(Play.Find("explosion(Clone)"));
            Assert.NotNull(Play.Find("lives/life2"));
            Assert.False(Play.Over);
            Play.Wait(0.6f);
        }
        Assert.True(Play.Until(() => Play.Over, 1));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SecondShotIntoAnOrbiterBeingRemovedIsNotCountedAgain()
    {
        Play.Start("OrbitalShooter", seed: 2);
        GameObject target = Target(true);
        Vector3 p = target.transform.position;
        // The shot lands 0.75 right of and 0.4 above the orbiter. The second shot comes 0.48 s
        // later, while that hit is still being removed, and must not add a second goodFX.
        Host.Click(p + new Vector3(0.75f, 0.4f)); // beside it: the shot only grazes it
        Play.Wait(0.48f);
        Play.Click(target);
        Play.Wait(1);
        Assert.Single(Play.Sounds, "goodFX");
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeOrbitersOfAnotherNumberCostAllLives()
    {
        Play.Start("OrbitalShooter", hard: true, seed: 2);
        // Hard mode. The first two wrong hits take life2, then life1, and the third hit ends the
        // game.
        for (int life = 2; life > 0; life--)
        {
            Assert.Contains("badFX", Shoot(false));
            Assert.NotNull(Play.Find("badPoof(Clone)"));
            Assert.Null(Play.Find("lives/life" + life));
            Play.Wait(0.5f);
        }
        Assert.False(Play.Over);
        Shoot(false);
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
