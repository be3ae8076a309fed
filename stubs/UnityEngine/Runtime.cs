// Stand-in for the Unity engine: time, input, screen, application, saved preferences, resources,
// the console and the immediate-mode buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_FixedTime;
        internal static bool s_InFixed;
        static float s_Delta;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }

        internal static void BeginFrame(float seconds)
        {
            s_Delta = seconds * timeScale;
            s_Time += s_Delta;
        }
        internal static void Reset()
        {
            s_Time = s_FixedTime = 0; s_Delta = 0; timeScale = 1; fixedDeltaTime = 0.02f; s_InFixed = false;
        }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_Was = new bool[3], s_Down = new bool[3];
        static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();
        public static Vector3 acceleration { get; set; }

        /// <summary>Holds or releases a mouse button (a finger on the screen is button 0).</summary>
        public static void SetMouseButton(int button, bool held) { s_Held[button] = held; }
        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { s_Pressed.Add(key); }

        public static bool GetMouseButton(int button) { return s_Held[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Down[button]; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { s_Down[i] = s_Held[i] && !s_Was[i]; s_Was[i] = s_Held[i]; }
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_Pressed);
            s_Pressed.Clear();
        }
        internal static void Reset()
        {
            Array.Clear(s_Held, 0, 3); Array.Clear(s_Was, 0, 3); Array.Clear(s_Down, 0, 3);
            s_Pressed.Clear(); s_KeysDown.Clear(); acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Russian = 30, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the machine; Unity reports the platform it
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static string bundleIdentifier = "com.example.citygame";
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "citygame");
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        // No renderer here, so nothing is written.
        public static void CaptureScreenshot(string filename) { }
    }

    public static class QualitySettings
    {
        public static float lodBias = 1;
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
        static Store s_Store;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (s_Store == null)
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_Store;
            }
        }
        static void Remove(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); }

        public static int GetInt(string key, int defaultValue = 0) { return Data.Ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Data.Floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.Strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; }
        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static void DeleteAll() { s_Store = new Store(); }
        /// <summary>
        /// Only this call writes the file; Unity also writes preferences when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
        // Read back from the file at the next use.
        internal static void Reset() { s_Store = null; }
    }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset under a Resources path.</summary>
        public static void Add(string path, Object asset) { s_Assets[path] = asset; }

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            if (s_Assets.TryGetValue(path, out var asset))
                return asset as T ?? (asset as GameObject)?.GetComponent<T>();
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(dir)) return null;
            // Only the first file that matches the name, with any extension, is read, and only as
            // text; asking for a type that a TextAsset is not gives null, where Unity loads the
            // asset of the requested type.
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        /// <summary>
        /// DrawRay and DrawLine draw nothing in this stub, where Unity shows the line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    // Nothing is drawn: there is no renderer here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class GUILayout
    {
        internal static HashSet<string> s_Next = new HashSet<string>(), s_Current = new HashSet<string>();

        /// <summary>Makes the button with this label report a click in the next OnGUI pass.</summary>
        public static void Click(string label) { s_Next.Add(label); }
        public static bool Button(string text) { return s_Current.Contains(text); }

        internal static void BeginPass()
        {
            s_Current.Clear();
            s_Current.UnionWith(s_Next);
            s_Next.Clear();
        }
    }
}
