// Stand-in for Unity's static services: Time (the frame loop's game time), Debug (to the console),
// PlayerPrefs (kept in a JSON file named by the GAME_PREFS setting), Input (set by the host's commands or a
// test), Resources (prefabs registered by name), Application, Screen and SystemInfo. Unity is not available here.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
        public static float deltaTime = Engine.FrameTime;
        public static float unscaledDeltaTime = Engine.FrameTime;
        public static float fixedDeltaTime = Engine.FrameTime;
        public static float timeScale = 1;
    }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        static void Write(string prefix, object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored here, while Unity uses it to highlight that object in the
        /// Editor when the message is clicked.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        /// <summary>
        /// Draws nothing here, while Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    /// <summary>Kept in the JSON file that the GAME_PREFS setting names (default: prefs.json in the working folder).
    /// Changes reach the file at Save and at the end of each frame.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "prefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>()
                                       : p.Value.Type == JTokenType.Float ? (object)p.Value.Value<float>()
                                       : p.Value.Value<string>();
                return values;
            }
        }

        /// <summary>Forgets what is in memory; the next read comes from the file, as after a restart.</summary>
        internal static void Reload() { values = null; dirty = false; }

        static T Get<T>(string key, T fallback) { object v; return Values.TryGetValue(key, out v) && v is T t ? t : fallback; }
        static void Set(string key, object value) { Values[key] = value; dirty = true; }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; }
        public static void Save()
        {
            if (values == null || !dirty) return;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            dirty = false;
        }
    }

    public enum KeyCode { None, Escape, Space, Return, Alpha1, Alpha2, Alpha3, A, B, C, D, E, F, G, H, I, K, L, O, P, Q, R, S, T, U, V, W, Y, Mouse0, Mouse1 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Keys, buttons, axes and touches as the host's commands or a test set them.</summary>
    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>(), held = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] current = new Touch[0];
        public static Vector3 mousePosition;

        /// <summary>A key, mouse button (Mouse0, Mouse1) or input button held down for one frame.</summary>
        public static void Press(string name) { down.Add(name); held.Add(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(params Touch[] touches) { current = touches; }

        internal static void EndFrame()
        {
            up.Clear();
            foreach (string name in down) { held.Remove(name); up.Add(name); }
            down.Clear();
        }
        internal static void Reset() { down.Clear(); held.Clear(); up.Clear(); axes.Clear(); current = new Touch[0]; mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode k) { return down.Contains(k.ToString()); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetMouseButtonDown(int b) { return down.Contains("Mouse" + b); }
        public static bool GetMouseButton(int b) { return held.Contains("Mouse" + b); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        /// <summary>
        /// Gives the same value as GetAxis in this stub, while Unity smooths keyboard axes for
        /// GetAxis but not for GetAxisRaw.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int i) { return current[i]; }
        public static Touch[] touches { get { return current; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        /// <summary>What a Resources folder holds: the host registers each loadable prefab under its path.</summary>
        public static void Register(string path, Object asset) { registry[path] = asset; }
        public static Object Load(string path) { Object o; return registry.TryGetValue(path, out o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }


    public static class Application
    {
        public static string identifier = "com.example.game";
        public static int targetFrameRate = -1;
        public static bool isPlaying = true;
        /// <summary>The last URL that OpenURL was asked to open; nothing is opened here.</summary>
        public static string openedURL;
        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only logs here, while Unity closes the built player and ignores the call in the Editor.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size unless the host assigns it, unlike Unity, where these are read-only and
        /// report the real screen or window.
        /// </summary>
        public static int width = 1920, height = 1080;
    }
    /// <summary>
    /// A fixed string here, while Unity gives an identifier of the device it runs on.
    /// </summary>
    public static class SystemInfo { public static string deviceUniqueIdentifier = "local-device"; }
}
