/*
 * Plays Mainc4g1, where eight bars hang at heights that form a repeating pattern and the player
 * clicks shapes to continue it. Depth converts a bar's height into a shape value. Shape turns a
 * value into the name of the shape to click. Together, clicking Shape(Depth(b % period)) continues
 * the pattern on bar b.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Mainc4g1Tests
{
    // How far a bar hangs below its start height 6, in shape values (steps of 1.48).
    static int Depth(int bar)
    {
        // A bar at y = 3.04 gives (6 - 3.04) / 1.48 = 2.
        return Mathf.RoundToInt((6 - Play.Find("bar" + bar).transform.position.y) / 1.48f);
    }

    /// <summary>
    /// Maps value 1 to "0", value 7 to "6" and value 0 to "7".
    /// </summary>
    static string Shape(int value) { return ((value + 7) % 8).ToString(); }

    [Fact]
    public void PlayerContinuesTheBarPatternOfEveryLevel()
    {
        Play.Start("Mainc4g1");
        for (int level = 0; level < 6; level++)
        {
            Play.Click("level" + level);
            Play.Wait(5);
            int shown = Enumerable.Range(0, 8).Count(b => Depth(b) > 0);
            // Levels 0 to 2 show three bars and later levels show four. The last shown bar repeats
            // the first, so the period is one less than the count.
            Assert.Equal(level < 3 ? 3 : 4, shown);
            int period = shown - 1;
            Assert.Equal(Depth(0), Depth(period));
            if (level == 0)
            {
                // Bar 3 needs Depth(1), so a value one higher is wrong and must sound badFX.
                Play.Click(Shape(Depth(1) + 1));
                Assert.Contains("badFX", Play.Sounds);
            }
            for (int b = shown; b < 8; b++)
            {
                Play.Click(Shape(Depth(b % period)));
            }
            Play.Wait(1.2f);
            Assert.All(Enumerable.Range(0, 8), b => Assert.Equal(Depth(b % period), Depth(b)));
            Assert.True(Play.Until(() => Play.Find("prize" + level) != null, 3));
            Play.Wait(1);
        }
        Assert.True(Play.Until(() => Play.Over, 3));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Equal(6, Play.Sounds.Count(s => s == "prizeFX"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void LockedLevelsWaitAndThreeWrongShapesLose()
    {
        Play.Start("Mainc4g1", false, 3);
        // level1 is locked at the start, so clicking it must not sound clickFX.
        Play.Click("level1");
        Assert.DoesNotContain("clickFX", Play.Sounds);
        Play.Click("level0");
        Play.Wait(5);
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Play.Over);
            // Bar 3 must stay unset while the wrong shapes are clicked.
            Assert.Equal(0, Depth(3));
            Play.Click(Shape(Depth(1) + 1));
        }
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
