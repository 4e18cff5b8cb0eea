/*
 * Plays the FacerMain scene, where a face is clicked and then dropped on one of four targets
 * chosen from the face's ObjectSequence frame. The first test sorts fifteen faces, then for each
 * target clicks the number tool matching its face count and then the target. The second test
 * starts another setup with 5 and sends face17 to a wrong target three times.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class FacerMainTests
{
    static readonly string[] Kinds = { "happy", "sad", "angry", "scared" };

    static string TargetOf(GameObject face, uint shift = 0)
    {
        // The frame plus shift selects a kind modulo 4; for example, frame 3 with shift 1 gives (3
        // + 1) % 4 = 0, which is happyTarget.
        return Kinds[(face.GetComponent<ObjectSequence>().CurrentChildIndex + shift) % 4] + "Target";
    }

    [Fact]
    public void PlayerSortsTheFacesThenCountsEachTargetWithTheTools()
    {
        Play.Start("FacerMain");
        var faces = new List<GameObject>();
        // Faces are collected from face0 upward until the first missing name.
        for (GameObject f; (f = Play.Find("face" + faces.Count)) != null; ) faces.Add(f);
        Assert.Equal(15, faces.Count);
        Play.Click(faces[0]);
        // Shift 1 always gives a wrong target, which plays badFX and leaves the face without a
        // parent.
        Play.Click(TargetOf(faces[0], 1));
        Assert.Contains("badFX", Play.Sounds);
        Assert.Null(faces[0].transform.parent);
        foreach (GameObject face in faces)
        {
            Play.Click(face);
            Play.Click(TargetOf(face));
            Assert.Equal(TargetOf(face), face.transform.parent.name);
        }
        // The tools are in place when toolHolder reaches the origin, and no tool named 6 exists.
        Assert.True(Play.Until(() => Play.Find("toolHolder").transform.position.magnitude < 0.01f, 5));
        Play.Wait(0.1f);
        Assert.Null(Play.Find("6"));
        GameObject[] targets = Kinds.Select(k => Play.Find(k + "Target")).ToArray();
        // The value count % 5 + 1 never equals count (4 gives 5, 5 gives 1), so this tool is
        // always wrong and costs life1.
        Play.Click((targets[0].transform.childCount % 5 + 1).ToString());
        Play.Click(targets[0]);
        Assert.Null(Play.Find("life1"));
        foreach (GameObject target in targets)
        {
            // The tool named after the target's child count is the right one, and after it every
            // face on that target shows its hammer.
            Play.Click(target.transform.childCount.ToString());
            Play.Click(target);
            Assert.All(target.transform.Cast<Transform>(), f => Assert.True(f.Find("hammer").gameObject.activeSelf));
        }
        Assert.True(Play.Until(() => Play.Over, 5));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeWrongTargetsLoseTheHardGame()
    {
        Play.Start("FacerMain", true, 5);
        // face17 exists only in this setup; the first test finds faces only up to face14.
        GameObject face = Play.Find("face17");
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Play.Over);
            Play.Click(face);
            // Shift 2 also always gives a wrong target, and the third miss ends the game with the
            // face still unparented.
            Play.Click(TargetOf(face, 2));
        }
        Assert.Equal("FAIL", Play.Result);
        Assert.Null(face.transform.parent);
        Assert.Empty(Play.Exceptions);
    }
}
