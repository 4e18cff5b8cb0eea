/*
 * Plays MainStepper by steering the hero up and down with held keys while feet under footHolder
 * come toward it. Feet lists the active feet inside an x window around the hero. SafeY picks a
 * height to aim for, and Steer turns that height into key holds for one frame. SteerUntilOver
 * repeats this every frame until a condition holds, then releases both keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainStepperTests
{
    static Vector3 Hero { get { return Play.Find("hero").transform.position; } }

    static Vector3[] Feet(Vector3 hero, float from, float to)
    {
        // Uses world positions. The window is measured from the hero's x and excludes both of its
        // ends.
        return Play.Find("footHolder").transform.Cast<Transform>().Where(f => f.gameObject.activeSelf).Select(f => f.position)
            .Where(p => p.x > hero.x + from && p.x < hero.x + to).ToArray();
    }

    // Holds the up or down key, for this frame, toward y.
    static void Steer(float y)
    {
        // No key is held while the hero is within 0.15 of y.
        StandIn.Hold(KeyCode.UpArrow, Hero.y < y - 0.15f);
        StandIn.Hold(KeyCode.DownArrow, Hero.y > y + 0.15f);
    }

    // A height clear of the feet coming up, reached without crossing one if it can be, nearest the hero.
    static float SafeY()
    {
        Vector3 hero = Hero;
        Vector3[] near = Feet(hero, -1.2f, 1.6f), ahead = Feet(hero, -1.2f, 4);
        // low is one unit above the highest near foot below the hero, and high is one unit below
        // the lowest near foot at or above it. With no such foot, they fall back to -4.4 and 4.4.
        float low = near.Where(f => f.y < hero.y).Select(f => f.y + 1).DefaultIfEmpty(-4.4f).Max();
        float high = near.Where(f => f.y >= hero.y).Select(f => f.y - 1).DefaultIfEmpty(4.4f).Min();
        // The candidates are 45 heights from -4.4 to 4.4 in steps of 0.2. A candidate is kept only
        // if it lies between low and high and is more than 1.3 from every foot ahead. The kept
        // ones are ordered first by how many feet ahead lie between them and the hero, then by
        // distance from the hero. For example, with the hero at 0 and a foot at 1, candidate 2
        // gives (1 - 2) * (1 - 0) = -1, which counts as a crossing. If no candidate is left, the
        // hero's own height is returned.
        return Enumerable.Range(0, 45).Select(i => -4.4f + 0.2f * i).Where(y => y >= low && y <= high && ahead.All(f => Mathf.Abs(f.y - y) > 1.3f))
            .OrderBy(y => ahead.Count(f => (f.y - y) * (f.y - hero.y) < 0)).ThenBy(y => Mathf.Abs(y - hero.y)).DefaultIfEmpty(hero.y).First();
    }

    static bool SteerUntilOver(System.Func<float> target, System.Func<bool> done)
    {
        // Steering is skipped once the hero object is gone, and the wait lasts at most 60 seconds.
        bool result = Play.Until(() => { if (Play.Find("hero") != null) Steer(target()); return done(); }, 60);
        // Releases both keys so that no hold carries over after the loop.
        StandIn.Hold(KeyCode.UpArrow, false);
        StandIn.Hold(KeyCode.DownArrow, false);
        return result;
    }

    [Fact]
    public void HeroDodgesEveryFootToTheEnd()
    {
        Play.Start("MainStepper", seed: 1);
        Assert.True(SteerUntilOver(SafeY, () => Play.Over));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.DoesNotContain("badFX", Play.Sounds);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void HeroRunsIntoAFootAndLiesDead()
    {
        Play.Start("MainStepper", seed: 2);
        Vector3 hero = Hero;
        // Aims at the y of the nearest foot ahead by x, so the hero runs into it. hero is updated
        // on every call and so holds the last position where the hero was seen.
        Assert.True(SteerUntilOver(() => { hero = Hero; return Feet(hero, -1, 400).OrderBy(f => f.x).First().y; }, () => Play.Find("deadChar(Clone)") != null));
        Assert.Null(Play.Find("hero"));
        // The dead character must appear exactly where the hero was last seen.
        Assert.Equal(hero, Play.Find("deadChar(Clone)").transform.position);
        Assert.Equal("badFX", Play.Sounds.Last());
        // The game must still be running 1.9 seconds after the hit and must end within the next
        // 0.2 seconds.
        Play.Wait(1.9f);
        Assert.False(Play.Over);
        Assert.True(Play.Until(() => Play.Over, 0.2f));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void HoldingAnOnScreenArrowMovesTheHero()
    {
        Play.Start("MainStepper");
        foreach (var (arrow, way) in new[] { ("rightArrow", Vector3.right), ("upArrow", Vector3.up), ("leftArrow", Vector3.left), ("downArrow", Vector3.down) })
        {
            Vector3 start = Hero;
            StandIn.Pointer = Play.Find(arrow).transform.position;
            StandIn.Press();
            Play.Wait(0.3f);
            StandIn.Release();
            Play.Wait(0.2f);
            // Pressing an on-screen arrow for 0.3 seconds must move the hero three units in that
            // direction, within 0.1.
            Assert.True(Vector3.Distance(start + way * 3, Hero) < 0.1f);
        }
        Assert.Empty(Play.Exceptions);
    }
}
