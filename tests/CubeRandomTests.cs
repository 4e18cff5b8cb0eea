/*
 * Plays the CubeRandom scene, where a voice names a picture shown on one of six cubes. The first
 * test clicks the named cube for five rounds, checks that the reload button replays the same word,
 * and follows the first correct cube's path. The second test clicks wrong cubes until the game
 * ends with FAIL.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CubeRandomTests
{
    /// <summary>
    /// The cubes are looked up again on every access, so each read reflects the scene at that
    /// moment.
    /// </summary>
    static GameObject[] Cubes { get { return Enumerable.Range(0, 6).Select(q => Play.Find("cube" + q)).ToArray(); } }

    static bool Near(GameObject go, string point) { return Vector3.Distance(go.transform.position, Play.Find(point).transform.position) < 0.01f; }

    // Waits for the voice after the first `heard` sounds to name a picture that a cube shows.
    static string Voice(int heard)
    {
        string word = null;
        // A sound is accepted only if its name equals the picture one of the cubes shows at the
        // time of the check, so clicks and effect sounds are passed over.
        Assert.True(Play.Until(() => (word = Play.Sounds.Skip(heard).FirstOrDefault(s => Cubes.Any(c => Play.Shown(c).name == s))) != null, 15));
        return word;
    }

    [Fact]
    public void PlayerClicksTheCubeTheVoiceNamesFiveTimes()
    {
        Play.Start("CubeRandom", seed: 3);
        for (int round = 0; round < 5; round++)
        {
            string word = Voice(Play.Sounds.Length);
            if (round == 0)
            {
                // Sounds are counted before the reload so that only a fresh replay of the same
                // word can satisfy the check.
                int heard = Play.Sounds.Length;
                Play.Click("reloadSound");
                Assert.Equal(word, Voice(heard));
            }
            GameObject cube = Cubes.First(c => Play.Shown(c).name == word);
            int before = Play.Sounds.Length;
            Play.Click(cube);
            // A correct click must add exactly one sound, goodFX, along with an effect clone.
            Assert.Equal(new[] { "goodFX" }, Play.Sounds.Skip(before));
            Assert.NotNull(Play.Find("effect(Clone)"));
            if (round == 0)
            {
                // In the first round the cube moves to firstP and then to myPoint, within 0.5 s
                // each, and after that the obstacle reaches traseu within 2 s.
                Assert.True(Play.Until(() => Near(cube, "firstP"), 0.5f));
                Assert.True(Play.Until(() => Near(cube, "myPoint"), 0.5f));
                Assert.True(Play.Until(() => Near(Play.Find("obstacle"), "traseu"), 2));
            }
        }
        // Five correct rounds leave life2 in place.
        Assert.NotNull(Play.Find("lives/life2"));
        Assert.True(Play.Until(() => Play.Over, 15));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeWrongCubesCostAllLives()
    {
        Play.Start("CubeRandom", seed: 5);
        string word = Voice(0);
        GameObject[] wrong = Cubes.Where(c => Play.Shown(c).name != word).ToArray();
        // Clicking the same wrong cube twice costs only one life: life2 disappears and life1
        // stays.
        Play.Click(wrong[0]);
        Play.Click(wrong[0]);
        Assert.Null(Play.Find("lives/life2"));
        Assert.NotNull(Play.Find("lives/life1"));
        Play.Click(wrong[1]);
        Assert.Null(Play.Find("lives/life1"));
        // After two different wrong cubes the game is still running, and a third wrong cube ends
        // it.
        Assert.False(Play.Over);
        Play.Click(wrong[2]);
        Assert.True(Play.Until(() => Play.Over, 1));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
