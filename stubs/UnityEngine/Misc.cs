// Stand-in of Unity (not Unity itself): time, logging, saved preferences, input, cursor and GUI
// events, written from the game's calls. The host sets the input state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; } = PlayerLoop.step;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    /// <summary>
    /// Kept in a file in the user's application-data folder: read at the first call, written when a
    /// value is set; an unset key reads 0.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "PlayerPrefs");
        private static Dictionary<string, object> values;

        /// <summary>Host: the save's file; setting it reads that file at the next call.</summary>
        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static void SetFloat(string key, float value) { Set(key, value); }

        /// <summary>One line a key: name, "i" or "f", value.</summary>
        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return values;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    if (parts[1] == "i") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                return values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(pair => pair.Key + "\t" + (pair.Value is int ? "i" : "f") + "\t" + ((IFormattable)pair.Value).ToString(null, CultureInfo.InvariantCulture)));
        }
    }

    public enum KeyCode { None, Escape, Pause, LeftShift }

    /// <summary>Buttons and keys as the host sets them, a tap lasting one frame; no axis moves (the game reads its joysticks).</summary>
    public static class Input
    {
        private static readonly HashSet<string> down = new HashSet<string>();

        /// <summary>Host: holds a button or key (by name) down for the next frame.</summary>
        public static void Tap(string name) { down.Add(name); }

        public static bool GetButton(string name) { return down.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetKey(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static float GetAxis(string name) { return 0f; }

        internal static void EndFrame() { down.Clear(); }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
        public static bool visible = true;
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7 }

    /// <summary>A GUI event; the host makes them and the player loop hands them to OnGUI.</summary>
    public class Event
    {
        internal static Vector2 mouse;
        private Vector2 _mousePosition;

        public static Event current { get; internal set; }

        public EventType type;
        public int button;
        public bool alt;
        public bool control;
        public char character;
        public KeyCode keyCode;

        public Vector2 mousePosition
        {
            get { return _mousePosition; }
            set { _mousePosition = mouse = value; }
        }

        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
    }

    public class GUIStyle { }
}
