// Stand-in for the Unity engine's input, system language and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        R,
        Escape,
        Keypad2,
        Keypad4,
        Keypad6,
        Keypad7,
        Keypad8,
        Keypad9,
        JoystickButton0,
        JoystickButton1,
        JoystickButton2,
        JoystickButton3,
        JoystickButton4,
        JoystickButton5,
        JoystickButton7
    }

    /// <summary>Keys pressed between frames count as down (or up) in the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

        /// <summary>
        /// Only held keys count here. Unity's anyKey is also true while a mouse button is held.
        /// </summary>
        public static bool anyKey => held.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Press(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key))
            {
                (pressed ? nextDown : nextUp).Add(key);
            }
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(nextDown);
            nextDown.Clear();
            up.Clear();
            up.UnionWith(nextUp);
            nextUp.Clear();
        }
    }

    public enum SystemLanguage
    {
        English,
        Spanish
    }

    public static class Application
    {
        /// <summary>Spanish when the environment's LANG begins with "es".</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English;
    }

    /// <summary>Kept as key=value lines in a text file, written by Save.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        internal static string FilePath
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// Values reach the file only through Save here. Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
