// Stand-in for Unity's runtime services (UnityEngine): Application, Time, Debug, Input, Screen, PlayerPrefs,
// attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum SystemLanguage { English, Korean, French }

    public enum KeyCode
    {
        Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        /// <summary>The device language; the host or a test may set it.</summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>The app's package identifier.</summary>
        public static string identifier = "com.example.game";
        /// <summary>Where the app may write; the host and tests point it at a folder.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        /// <summary>The player's data folder: the output folder, whose Resources folder holds the assets.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static void Quit() { Engine.Quit(); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>(), queuedTouches = new List<Touch>();

        /// <summary>For the host: a finger's touch in the next frame. A finger that began or moved stays on
        /// the screen as Stationary until it ends.</summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            queuedTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
        }

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();

        /// <summary>For the host: the key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key) { queued.Add(key); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKeyDown => down.Count > 0;

        internal static void BeginFrame()
        {
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            foreach (Touch t in queuedTouches)
            {
                touches.RemoveAll(x => x.fingerId == t.fingerId);
                touches.Add(t);
            }
            queuedTouches.Clear();
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
        }

        internal static void Reset() { down.Clear(); up.Clear(); queued.Clear(); touches.Clear(); queuedTouches.Clear(); }
    }

    /// <summary>Preferences kept in memory and written to a file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = FilePath;
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string s) ? s : defaultValue;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in Values) lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Reset() { values = null; loadedFrom = null; }
    }
}
