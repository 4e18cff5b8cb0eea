/*
 * Plays MemoryGame level by level as a player who remembers every item a click revealed.
 * Separately, it checks that ChildPositionPrinter logs local positions. PlayToEnd keeps a map from
 * card to item for each level and uses it to choose pairs: first a face-down card not yet seen,
 * then a seen card with the same item, or else another unseen card. Shown tells a face-up card by
 * its active child.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MemoryGameTests
{
    // The item a face-up card shows ("item1_2(Clone)" -> "2"), or null while it is face down.
    static string Shown(Transform card)
    {
        foreach (Transform item in card)
        {
            // The item is the part of the name after the first underscore.
            if (item.gameObject.activeSelf) return item.name.Split('_')[1];
        }
        return null;
    }

    // Plays the three levels as a player who remembers what clicks revealed; returns the wrong pairs that flipped back.
    public static int PlayToEnd()
    {
        int wrongPairs = 0;
        for (int level = 0; level < 3; level++)
        {
            GameObject levelObject = null;
            // Each level object appears in turn, and Until waits for it for its default 60
            // seconds.
            Assert.True(Play.Until(() => (levelObject = Play.Find("level" + level)) != null));
            var seen = new Dictionary<Transform, string>();
            while (!Play.Over && levelObject != null)
            {
                var down = levelObject.transform.Cast<Transform>().Where(c => Shown(c) == null).ToList();
                // When no card is face down, the level is done.
                if (down.Count == 0) break;
                // Falls back to down[0] once every face-down card has been seen.
                Transform first = down.FirstOrDefault(c => !seen.ContainsKey(c)) ?? down[0];
                Play.Click(first.gameObject);
                Play.Wait(0.6f);
                seen[first] = Shown(first);
                Transform second = down.FirstOrDefault(c => c != first && seen.TryGetValue(c, out string k) && k == seen[first])
                    ?? down.First(c => c != first && !seen.ContainsKey(c));
                Play.Click(second.gameObject);
                Play.Wait(0.6f);
                seen[second] = Shown(second);
                // After a mismatch, both cards must be face down again 1.5 seconds later.
                if (seen[first] != seen[second])
                {
                    wrongPairs++;
                    Play.Wait(1.5f);
                    Assert.Null(Shown(first));
                    Assert.Null(Shown(second));
                }
                Play.Wait(0.5f);
            }
        }
        Assert.True(Play.Until(() => Play.Over, 5));
        return wrongPairs;
    }

    [Fact]
    public void PlayerMatchesEveryPairAndWrongPairsFlipBack()
    {
        Play.Start("MemoryGame");
        // A count above zero shows that at least one wrong pair happened, so the flip-back check
        // actually ran.
        Assert.True(PlayToEnd() > 0);
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}

public class ChildPositionPrinterTests
{
    [Fact]
    public void LogsItsChildrensLocalPositionsAsCode()
    {
        var log = new List<string>();
        // Collects every log line during the frame the component runs.
        Application.LogCallback keep = (text, stack, type) => log.Add(text);
        Application.logMessageReceived += keep;
        var parent = new GameObject("parent");
        // Children at (11.5, 12) and (7, 10.25) under a parent at (10, 10) have local positions
        // (1.5, 2) and (-3, 0.25). The log line must show these in that order.
        parent.transform.position = new Vector3(10, 10, 0);
        foreach (var at in new[] { new Vector3(11.5f, 12, 0), new Vector3(7, 10.25f, 0) })
        {
            var child = new GameObject("child");
            child.transform.position = at;
            child.transform.parent = parent.transform;
        }
        parent.AddComponent<ChildPositionPrinter>();
        // A single frame is enough for the component to run and write its line.
        StandIn.Frame();
        Application.logMessageReceived -= keep;
        Object.Destroy(parent);
        Assert.Contains("Positions: new Vector3(1.5f,2f,0),new Vector3(-3f,0.25f,0)", log);
    }
}
