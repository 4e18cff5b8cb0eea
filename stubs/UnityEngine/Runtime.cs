// Stand-in for UnityEngine (Unity cannot run here): time, input, logging, application, scene loading and coroutines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return Engine.Step; } }
        public static float fixedDeltaTime { get { return Engine.Step; } }
    }

    public enum KeyCode
    {
        None, A, D, H, Space, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which counts the touches currently on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only button 0 is answered in this stub; Unity reports presses of any mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        internal static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            Application.Raise(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isEditor { get { return false; } }

        internal static void Raise(string text, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(text, "", type);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class SerializeField : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only records the scene name in this stub, unlike Unity, which loads the scene itself.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
