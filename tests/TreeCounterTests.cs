/*
 * Plays the TreeCounter scene in easy and hard mode, working out each answer from the scene and
 * clicking number keys. Asked finds which of three boxes is lit and counts matching trees, with
 * Kind comparing each tree's shown child index against kind0 or kind1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TreeCounterTests
{
    static uint Kind(string name)
    {
        return Play.Find(name).GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex;
    }

    // What the lit box asks: the trees of the first kind, of the second, or all of them.
    static int Asked()
    {
        // Single demands exactly one lit box; box 2 asks for all trees, boxes 0 and 1 for trees
        // matching kind0 or kind1.
        int lit = Enumerable.Range(0, 3).Single(i => Play.Find("box" + i).GetComponent<SpriteRenderer>().sprite.name == "boxLit");
        var trees = Enumerable.Range(0, 10).Select(i => Play.Find("tree" + i)).Where(t => t != null).ToList();
        return lit == 2 ? trees.Count : trees.Count(t => Kind(t.name) == Kind("kind" + lit));
    }

    [Fact]
    public void PlayerCountsBothKindsAndTheTotalInEasyAndHard()
    {
        foreach (bool hard in new[] { false, true })
        {
            Play.Start("TreeCounter", hard, 3);
            int questions = 0;
            // The cap of 7 only bounds the loop; the game itself must end after 5 questions.
            for (; questions < 7 && !Play.Over; questions++)
            {
                Assert.NotEqual(Kind("kind0"), Kind("kind1"));
                int total = 0;
                foreach (string shown in new[] { "count0", "count1", "total" })
                {
                    Assert.Null(Play.Find(shown));
                    int n = Asked();
                    Play.Click("key" + n);
                    Assert.Equal(n.ToString(), Play.Shown(Play.Find(shown)).name);
                    // Answers come in order, so total ends as the overall count.
                    total = n;
                }
                Assert.True(total <= (hard ? 10 : 5));
                Assert.NotNull(Play.Find("sparkle(Clone)"));
                Assert.True(Play.Until(() => Play.Over || Play.Find("total") == null, 5));
            }
            Assert.Equal("SUCCESS", Play.Result);
            Assert.Equal(5, questions);
            Assert.Equal(5, Play.Sounds.Count(s => s == "sparkleFX"));
            Assert.DoesNotContain("badFX", Play.Sounds);
            Assert.Empty(Play.Exceptions);
        }
    }

    [Fact]
    public void EachWrongPressCostsALife()
    {
        Play.Start("TreeCounter", true, 5);
        // n % 10 + 1 never equals n for counts 0 to 10, e.g. 10 gives key1 and 4 gives key5.
        string wrong = "key" + (Asked() % 10 + 1);
        Play.Click(wrong);
        Play.Click(wrong);
        Assert.False(Play.Over);
        Assert.Null(Play.Find("life1"));
        Assert.NotNull(Play.Find("life0"));
        Assert.Equal(new[] { "badFX", "badFX" }, Play.Sounds.Where(s => s.EndsWith("FX")));
        Play.Click(wrong);
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
