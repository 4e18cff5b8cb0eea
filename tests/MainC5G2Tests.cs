/*
 * Plays the mainC5G2 scene, where the player counts two groups of trees and clicks the key for
 * their sum. Trees counts a group's objects by name, and after each key the shown number and the
 * third group must both match the sum. One test plays both setups to SUCCESS; the other clicks
 * wrong keys until the game ends with FAIL.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainC5G2Tests
{
    // Active trees of a group: first0.., second0.., third0..
    static int Trees(string group, int n)
    {
        // Counts which of the names group0 to group(n-1) are present, so gaps in the numbering are
        // allowed.
        return Enumerable.Range(0, n).Count(i => Play.Find(group + i) != null);
    }

    [Fact]
    public void PlayerAddsTheTwoGroupsEveryRoundInEasyAndHard()
    {
        foreach (bool hard in new[] { false, true })
        {
            Play.Start("mainC5G2", hard, 2);
            int rounds = 0;
            for (; rounds < 8 && !Play.Over; rounds++)
            {
                // The first group is checked up to 9 trees and the second up to 2, and number3
                // must not exist before the key is clicked.
                int first = Trees("first", 9), second = Trees("second", 2), sum = first + second;
                Assert.Equal(first.ToString(), Play.Shown(Play.Find("number1")).name);
                Assert.Equal(second.ToString(), Play.Shown(Play.Find("number2")).name);
                Assert.Null(Play.Find("number3"));
                // After the right key and 1.5 s, number3 shows the sum and exactly that many third
                // trees are present.
                Play.Click("key" + sum);
                Play.Wait(1.5f);
                Assert.Equal(sum.ToString(), Play.Shown(Play.Find("number3")).name);
                Assert.Equal(sum, Trees("third", 10));
                Play.Wait(0.6f);
            }
            Assert.Equal("SUCCESS", Play.Result);
            // The first setup ends after 4 rounds and the hard one after 6; the cap of 8 only
            // guards the loop.
            Assert.Equal(hard ? 6 : 4, rounds);
            Assert.Equal(rounds, Play.Sounds.Count(s => s == "goodFX"));
            Assert.Empty(Play.Exceptions);
        }
    }

    [Fact]
    public void WrongKeysCostAllLives()
    {
        Play.Start("mainC5G2", true, 1);
        int sum = Trees("first", 9) + Trees("second", 2);
        // Every key from 1 to 10 except the sum.
        var wrong = Enumerable.Range(1, 10).Where(k => k != sum).Select(k => "key" + k).ToArray();
        // Clicking the same wrong key twice costs only one life.
        Play.Click(wrong[0]);
        Play.Click(wrong[0]);
        Assert.Null(Play.Find("life2"));
        Assert.NotNull(Play.Find("life1"));
        Play.Click(wrong[1]);
        Assert.Null(Play.Find("life1"));
        // Three wrong clicks have been made but only two badFX played, since the repeated key adds
        // no sound.
        Assert.Equal(new[] { "badFX", "badFX" }, Play.Sounds.Where(s => s.EndsWith("FX")));
        Play.Click(wrong[2]);
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
