// Stand-in for the Unity engine: time, input, GUI events, application, logging, player prefs and device info.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)EngineHost.time;
        public static float deltaTime => EngineHost.FrameTime * timeScale;
        public static float realtimeSinceStartup => (float)EngineHost.realtime;
        public static float timeScale { get; set; } = 1;
    }

    // Numeric 10 stays free: the game uses (KeyCode)10 for the remote's OK key.
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27,
        Keypad0 = 256, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton3 = 333, JoystickButton10 = 340, JoystickButton11 = 341,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> down = new List<KeyCode>(), up = new List<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which throws for an axis
        /// not set up. GetAxisRaw also gives the same value as GetAxis here.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public enum EventType { KeyDown, KeyUp, Repaint }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string loadedLevelName { get; internal set; } = "";

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; }
        }

        /// <summary>
        /// No scene content is loaded here. Root objects that are not marked to keep are destroyed
        /// at once and only the name changes, whereas Unity also loads the named scene's objects.
        /// </summary>
        public static void LoadLevel(string name)
        {
            foreach (var g in EngineHost.all.ToArray())
                if (g.transform.parent == null && g.InScene && !g.keep) EngineHost.DestroyNow(g);
            loadedLevelName = name;
        }

        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Kept in PlayerPrefs.json under persistentDataPath; read again when that path changes or after a reset.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string file;

        static Dictionary<string, string> Data
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (data == null || path != file)
                {
                    file = path;
                    data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return data;
            }
        }

        internal static void Forget() => data = null;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Data[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(data));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080, unlike Unity, which reports the real
        /// resolution.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(
            File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName))).ToLowerInvariant();
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// Always the loopback address here, unlike Unity, which gives the machine's address.
        /// </summary>
        public string ipAddress => "127.0.0.1";
    }

    public static class Network
    {
        public static NetworkPlayer player => default;
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out var o) ? o : null;
    }
}
