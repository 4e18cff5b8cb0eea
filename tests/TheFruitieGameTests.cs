/*
 * Drives the TheFruitieGame scene through the Play helper with fixed seeds, clicking fruits and
 * checking the bar's height, spawned effects, sounds and the result. Grown collects fruits two
 * levels under holder, and Pick builds on it, so a fruit counts as grown only while its sprite
 * renderer is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class TheFruitieGameTests
{
    static float Bar { get { return Play.Find("bar").transform.position.y; } }

    static bool Shown(GameObject fruit) { return fruit.GetComponent<SpriteRenderer>().enabled; }

    // The fruits that have grown and show.
    static GameObject[] Grown()
    {
        return Play.Find("holder").transform.Cast<Transform>().SelectMany(tree => tree.Cast<Transform>()).Select(f => f.gameObject).Where(Shown).ToArray();
    }

    // Clicks a grown good (or rotten) fruit; returns its tree's name.
    static string Pick(bool good)
    {
        GameObject fruit = null;
        // A fruit is rotten when its name starts with "rotten", so comparing with good selects the
        // other kind; fruit is set inside the lambda so the match found while waiting is the one
        // clicked.
        Assert.True(Play.Until(() => (fruit = Grown().FirstOrDefault(f => f.name.StartsWith("rotten") != good)) != null, 40));
        string tree = fruit.transform.parent.name;
        Play.Click(fruit);
        // Clicking the last needed fruit can end the game, so a still-shown fruit is accepted only
        // then.
        Assert.True(Play.Over || !Shown(fruit));
        return tree;
    }

    [Fact]
    public void PlayerFillsTheBarOnBothStagesWithGoodFruits()
    {
        Play.Start("TheFruitieGame", seed: 1);
        float empty = Bar;
        ScreenOverlay overlay = Play.Find("Main Camera").GetComponent<ScreenOverlay>();
        Assert.Equal(0, overlay.intensity);
        for (int stage = 0; stage < 2; stage++)
        {
            while (!Play.Over && Bar < 0)
            {
                float before = Bar;
                // Stage 0 fruits must come from tree0, stage 1 fruits from any other tree.
                Assert.Equal(stage == 0, Pick(true) == "tree0");
                if (Play.Over) break;
                Assert.True(Bar > before);
                Assert.NotNull(Play.Find("star(Clone)"));
            }
            if (stage == 0)
            {
                // Between stages the overlay fades in, holder slides left past -19.7, the overlay
                // fades out, and the bar is back at its starting height.
                Assert.True(Play.Until(() => overlay.intensity == 1, 1.5f));
                Assert.True(Play.Until(() => Play.Find("holder").transform.position.x < -19.7f, 0.5f));
                Assert.True(Play.Until(() => overlay.intensity == 0, 2));
                Assert.Equal(empty, Bar);
            }
        }
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void UnpickedFruitGoesRottenFruitLowersTheBarBirdsTakeFruits()
    {
        Play.Start("TheFruitieGame", seed: 5);
        GameObject first = null;
        Assert.True(Play.Until(() => (first = Grown().FirstOrDefault()) != null, 0.1f));
        float grown = Time.time;
        // An unpicked fruit hides about ten seconds after showing, within 0.1 either way.
        Assert.True(Play.Until(() => !Shown(first), 10.2f));
        Assert.InRange(Time.time - grown, 9.9f, 10.1f);
        Pick(true);
        float before = Bar;
        int heard = Play.Sounds.Length;
        Pick(false);
        Assert.True(Bar < before);
        Assert.Contains("badFX", Play.Sounds.Skip(heard));
        GameObject bird = null;
        Assert.True(Play.Until(() => (bird = Play.Find("bird(Clone)")) != null, 20));
        // The bird aims at a grown fruit at exactly its height and ends up at most 1.2 to its
        // right.
        GameObject target = Grown().FirstOrDefault(f => f.transform.position.y == bird.transform.position.y);
        Assert.NotNull(target);
        Assert.True(Play.Until(() => !Shown(target), 3));
        Assert.InRange(bird.transform.position.x - target.transform.position.x, 0, 1.2f);
        Assert.False(Play.Over);
        Assert.Empty(Play.Exceptions);
    }
}
