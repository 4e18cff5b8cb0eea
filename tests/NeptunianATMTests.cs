/*
 * Plays NeptunianATM. The lei notes show a sum to pay, and the player selects nep notes that add
 * up to it and then presses checker. Notes reads up to eight numbered notes with a given prefix.
 * It takes each note's active child as the face and parses that child's name as the value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class NeptunianATMTests
{
    // The shown face of each active note whose name starts with prefix, with the value it reads.
    static List<(GameObject face, int value)> Notes(string prefix)
    {
        return Enumerable.Range(0, 8).Select(i => Play.Find(prefix + i)).Where(n => n != null)
            .Select(Play.Shown)
            .Select(f => (f, int.Parse(f.name))).ToList();
    }

    [Fact]
    public void PlayerPaysEachSumWithNeptunianNotes()
    {
        Play.Start("NeptunianATM", seed: 4);
        var targets = new List<int>();
        for (int q = 0; q < 4 && !Play.Over; q++)
        {
            int target = Notes("lei").Sum(n => n.value);
            targets.Add(target);
            var notes = Notes("nep");
            // Tries every non-empty subset as a bitmask, from the smallest mask up. With values 1,
            // 2 and 4 and a target of 5, mask 5 is picked, which is notes 0 and 2.
            int pick = Enumerable.Range(1, (1 << notes.Count) - 1)
                .First(m => Enumerable.Range(0, notes.Count).Where(i => (m >> i & 1) == 1).Sum(i => notes[i].value) == target);
            // A note outside the pick is clicked twice. It must then not count toward the sum,
            // since only goodFX may follow.
            var wrong = notes.Where((n, i) => (pick >> i & 1) == 0).First();
            Play.Click(wrong.face);
            Play.Click(wrong.face);
            for (int i = 0; i < notes.Count; i++)
            {
                if ((pick >> i & 1) == 1) Play.Click(notes[i].face);
            }
            Play.Click("checker");
            Play.Wait(1.1f);
        }
        Assert.Equal("SUCCESS", Play.Result);
        // With seed 4 the game ends after two sums, and each of them is 2 or 5.
        Assert.Equal(2, targets.Count);
        Assert.Subset(new HashSet<int> { 2, 5 }, targets.ToHashSet());
        Assert.Equal(2, Play.Sounds.Count(s => s == "goodFX"));
        Assert.DoesNotContain("badFX", Play.Sounds);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void EmptyOrWrongSumsCostAllLives()
    {
        Play.Start("NeptunianATM");
        // Checking with nothing selected costs life2.
        Play.Click("checker");
        Assert.Null(Play.Find("life2"));
        int target = Notes("lei").Sum(n => n.value);
        var wrong = Notes("nep").First(n => n.value != target);
        Play.Click(wrong.face);
        Play.Click("checker");
        Assert.Null(Play.Find("life1"));
        // Both failed checks must sound badFX, and no FX other than clicks may sound.
        Assert.Equal(new[] { "badFX", "badFX" }, Play.Sounds.Where(s => s.EndsWith("FX") && s != "clickFX"));
        Play.Click("checker");
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}
