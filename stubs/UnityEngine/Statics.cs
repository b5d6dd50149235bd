// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>Frame time, advanced by Engine.Step.</summary>
    public static class Time
    {
        internal static double now;  // Time.time kept in double so long runs do not drift
        static double sinceLevelLoad;

        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)sinceLevelLoad;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>Scales the dt given to Engine.Step.</summary>
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame(float dt)
        {
            deltaTime = dt * timeScale;
            now += deltaTime;
            sinceLevelLoad += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            now = sinceLevelLoad = 0;
            deltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    /// <summary>Mouse state, set by the host (SetMouseButton, mousePosition).</summary>
    public static class Input
    {
        static readonly bool[] down = new bool[8], before = new bool[8];

        /// <summary>Pixels, origin bottom-left. The setter is not Unity API (host).</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => Valid(button) && down[button];
        /// <summary>True during the frame in which the button went down.</summary>
        public static bool GetMouseButtonDown(int button) => Valid(button) && down[button] && !before[button];
        public static bool GetMouseButtonUp(int button) => Valid(button) && !down[button] && before[button];

        /// <summary>Not Unity API (host): presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool isDown)
        {
            if (Valid(button)) down[button] = isDown;
        }

        static bool Valid(int button) => button >= 0 && button < down.Length;

        internal static void EndFrame() => Array.Copy(down, before, down.Length);

        internal static void Clear()
        {
            Array.Clear(down, 0, down.Length);
            Array.Clear(before, 0, before.Length);
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Screen size in pixels; the setters are not Unity API (host). Default 1280x720.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>Assets by path, filled by the host with Resources.Add.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Not Unity API (host): registers an asset (usually a prefab) under a path like "Scene1/Road_1_1".</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;

        /// <summary>The asset at path, or null.</summary>
        public static Object Load(string path) => path != null && assets.TryGetValue(path, out Object o) ? o : null;

        /// <summary>The asset at path when it is of that type, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        internal static void Clear() => assets.Clear();
    }

    /// <summary>Saved values, kept in memory only.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    /// <summary>
    /// Log to Console.Out ("Warning: " / "Error: " prefixes) and to Application.logMessageReceived.
    /// Drawing calls draw nothing.
    /// </summary>
    public static class Debug
    {
        /// <summary>Not Unity API: false keeps the console quiet (logMessageReceived still fires).</summary>
        public static bool logEnabled = true;

        public static void Log(object message) => Write(LogType.Log, Text(message), "");
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message), "");
        public static void LogError(object message) => Write(LogType.Error, Text(message), "");

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static string Text(object message) => message == null ? "Null" : message.ToString();

        internal static void Write(LogType type, string condition, string stackTrace)
        {
            Application.Raise(condition, stackTrace, type);
            if (!logEnabled) return;
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : "Error: ";
            Console.Out.WriteLine(prefix + condition + (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace));
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug.Log*/error message, also when Debug.logEnabled is false.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>False unless the host sets it.</summary>
        public static bool isEditor { get; set; }
        public static bool isPlaying => true;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            catch (Exception) { /* a failing listener must not break logging */ }
        }
    }

    public static class SystemInfo
    {
        /// <summary>"PC" unless the host sets it.</summary>
        public static string deviceModel { get; set; } = "PC";
    }

    /// <summary>Editor drawing; draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
