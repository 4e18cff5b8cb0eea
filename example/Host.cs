/*
 * Sets up a scene and then plays it from text commands. Start writes the global settings (scene
 * registry, random seed, difficulty, chapter) before the scene is loaded, so the scene's builder
 * can read them. Command turns one input line into one action and returns false only for "quit",
 * which ends the caller's read loop. Find and Show walk the active hierarchy under StandIn.Roots.
 * Click and Key change the input state and follow each change with StandIn.Frame or StandIn.Run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Visual;

// The host's part of the engine: starts a scene and plays it the way a player does.
public static class Host
{
    public static void Start(string scene, bool hard = false, int seed = 0, int chapter = 0)
    {
        // These assignments must come before StandIn.Load, because builders such as Capitol read
        // ActionList.currentChapterIndex while they build.
        Scenes.Register();
        UnityEngine.Random.InitState(seed);
        DificultyLevel.SelectedDifficulty = hard ? 1 : 0;
        ActionList.currentChapterIndex = chapter;
        if (StandIn.Load(scene)) StandIn.Frame();
    }

    public static bool Command(string line)
    {
        // RemoveEmptyEntries makes runs of spaces count as one separator, and a blank line returns
        // true without doing anything.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "quit": return false;
            case "show": Console.Write(Show()); break;
            // If a "when" guard fails, the case does not match, so "wait x" falls through to
            // "unknown command" rather than throwing.
            case "wait" when w.Length == 2 && Num(w[1], out float seconds): StandIn.Run(seconds); break;
            case "key" when w.Length == 3 && Num(w[2], out float held):
                // Every part of "LeftControl+H" must parse as a KeyCode. One bad part becomes
                // KeyCode.None, which rejects the whole command.
                KeyCode[] keys = w[1].Split('+').Select(k => Enum.TryParse(k, out KeyCode c) ? c : KeyCode.None).ToArray();
                if (keys.Contains(KeyCode.None)) Console.WriteLine("no such key: " + w[1]); else Key(held, keys);
                break;
            // This case must stay above the named click: "click 1 2" matches both, and the first
            // case that matches wins.
            case "click" when w.Length == 3 && Num(w[1], out float x) && Num(w[2], out float y):
                Click(new Vector3(x, y));
                break;
            case "click" when w.Length > 1:
                // Substring(5) drops the word "click" but keeps the inner spaces, so a name like
                // "static7 (1)" is found whole.
                string name = line.Trim().Substring(5).Trim();
                GameObject go = Find(name);
                if (go == null) Console.WriteLine("no such object: " + name); else Click(go);
                break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
    /// </summary>
    static bool Num(string s, out float n) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n); }

    // An active object by path (a/b/c from a root) or by name (the first one found, breadth first).
    public static GameObject Find(string name)
    {
        // Breadth-first search from the active roots, so a shallower match beats a deeper one with
        // the same name.
        var queue = new Queue<Transform>(StandIn.Roots.Where(g => g.activeInHierarchy).Select(g => g.transform));
        string[] path = name.Split('/');
        while (queue.Count > 0)
        {
            Transform t = queue.Dequeue();
            // A first segment that matches resolves the rest of the path below it, so "lvl1/block"
            // means the child "block" of an object named "lvl1".
            Transform hit = t.name == path[0] ? (path.Length == 1 ? t : t.Find(string.Join("/", path.Skip(1)))) : null;
            if (hit != null && hit.gameObject.activeInHierarchy) return hit.gameObject;
            foreach (Transform child in t)
            {
                if (child.gameObject.activeInHierarchy) queue.Enqueue(child);
            }
        }
        return null;
    }

    /// <summary>
    /// The click lands at the object's transform position, not at its collider's centre.
    /// </summary>
    public static void Click(GameObject go) { Click(go.transform.position); }

    public static void Click(Vector3 at)
    {
        // Each change of pointer state is followed by its own StandIn.Frame call, so the press and
        // the release never share a frame.
        StandIn.Pointer = at;
        StandIn.Press();
        StandIn.Frame();
        StandIn.Release();
        StandIn.Frame();
    }

    // Holds the keys together (`key LeftControl+H 0.1` from the command line).
    public static void Key(float seconds, params KeyCode[] keys)
    {
        // All keys go down before the wait and come up after it, so combinations overlap for the
        // whole span.
        foreach (KeyCode key in keys) StandIn.Hold(key, true);
        StandIn.Run(seconds);
        foreach (KeyCode key in keys) StandIn.Hold(key, false);
        StandIn.Frame();
    }

    // The screen, in text: each active object with its path, position, ObjectSequence index and the sprite it shows (when not named after it) or hidden.
    public static string Show()
    {
        var text = new System.Text.StringBuilder();
        foreach (GameObject root in StandIn.Roots) Show(root.transform, "", text);
        return text.ToString();
    }

    static void Show(Transform t, string parent, System.Text.StringBuilder text)
    {
        // Stopping at an inactive object also skips its subtree, which leaves out inactive holders
        // such as "Prefabs".
        if (!t.gameObject.activeSelf) return;
        string path = parent + t.name;
        Vector3 p = t.position;
        ObjectSequence seq = t.GetComponent<ObjectSequence>();
        SpriteRenderer art = t.GetComponent<SpriteRenderer>();
        // The sprite suffix is empty with no renderer, " hidden" when the renderer is disabled,
        // and " sprite NAME" only when the sprite's name differs from the object's name.
        string sprite = art == null ? "" : !art.enabled ? " hidden" : art.sprite != null && art.sprite.name != t.name ? " sprite " + art.sprite.name : "";
        // For example, "character (0, -3.5) seq 1": the format drops trailing zeros and uses the
        // invariant culture.
        text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}){3}{4}", path, p.x, p.y, seq == null ? "" : " seq " + seq.CurrentChildIndex, sprite));
        foreach (Transform child in t) Show(child, path + "/", text);
    }
}
