using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// Plays a scene through the example host the way a player does, and keeps what the game logged and sounded.
public static class Play
{
    public static readonly List<string> Log = new List<string>();
    static readonly StringWriter output = new StringWriter();
    static bool hooked;

    public static void Start(string scene, bool hard = false, int seed = 0)
    {
        // The handler is static and added once. Adding it on every Start would log each line more
        // than once.
        if (!hooked)
        {
            // Exceptions are prefixed, so Exceptions can find them in the log.
            Application.logMessageReceived += (text, stack, type) => Log.Add(type == LogType.Exception ? "EXCEPTION " + text : text);
            // Sounds reach the console as "sound: NAME" lines, so the console is captured.
            Console.SetOut(output);
            hooked = true;
        }
        // Clearing on every Start keeps each test's results to its own scene.
        Log.Clear();
        output.GetStringBuilder().Clear();
        Host.Start(scene, hard, seed);
    }

    // The lines the game wrote, sounds ("sound: NAME") included.
    public static string[] Output { get { return output.ToString().Split('\n').Select(l => l.Trim()).ToArray(); } }
    public static string[] Sounds { get { return Output.Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7)).ToArray(); } }
    /// <summary>
    /// "GAME OVER: " is 11 characters long. Only the first game over counts.
    /// </summary>
    public static string Result { get { return Log.Where(l => l.StartsWith("GAME OVER: ")).Select(l => l.Substring(11)).FirstOrDefault(); } }
    public static bool Over { get { return Result != null; } }
    public static string[] Exceptions { get { return Log.Where(l => l.StartsWith("EXCEPTION")).ToArray(); } }

    public static GameObject Find(string name) { return Host.Find(name); }
    public static void Click(string name) { Host.Click(Host.Find(name)); }
    public static void Click(GameObject go) { Host.Click(go); }
    // The child that shows (the active one), and how many lives still show.
    public static GameObject Shown(GameObject go) { return go.transform.Cast<Transform>().First(c => c.gameObject.activeSelf).gameObject; }
    public static int Lives { get { return Find("lives").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); } }
    public static void Wait(float seconds) { StandIn.Run(seconds); }

    // Runs frames until the condition holds; false if it never did within the time.
    public static bool Until(Func<bool> condition, float seconds = 60)
    {
        // Each step counts as 0.02 s, so the default 60 s is about 3000 frames. The condition is
        // checked once more after the last frame.
        for (float t = 0; t < seconds; t += 0.02f)
        {
            if (condition()) return true;
            StandIn.Frame();
        }
        return condition();
    }
}
