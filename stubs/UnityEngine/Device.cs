// Stand-in for UnityEngine (the Unity engine): Time on simulated time, Application, PlayerPrefs, Debug, Input, Screen, RemoteSettings, Resources, RenderSettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        const float Step = 1f / 60f;
        static double t, ut, rt; // rt: real time since the process started, kept across scene loads
        static float dt, udt, scale = 1f, fdt = 0.02f;
        internal static bool inFixed;
        internal static double fixedTime;
        internal static double timeAsDouble => inFixed ? fixedTime : t;
        internal static double unscaledTimeAsDouble => ut;
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixed ? fdt : dt;
        public static float unscaledDeltaTime => udt;
        /// <summary>
        /// Same as deltaTime here, without the smoothing across frames that Unity applies.
        /// </summary>
        public static float smoothDeltaTime => dt;
        public static float fixedDeltaTime { get => fdt; set => fdt = Math.Max(value, 0.0001f); }
        public static float fixedUnscaledDeltaTime => fdt;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float time => (float)timeAsDouble;
        public static float unscaledTime => (float)ut;
        public static float realtimeSinceStartup => (float)rt;
        public static float timeSinceLevelLoad => (float)t;
        /// <summary>
        /// Each frame adds exactly 1/60 s of unscaled time and 1/60 times timeScale of scaled time,
        /// whatever the wall clock did, whereas Unity measures real elapsed time. For example, at
        /// timeScale 0.5 time grows by about 0.00833 per frame.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            udt = Step; dt = Step * scale;
            ut = frameCount / 60.0; t += dt; rt += Step;
        }
        internal static void Clear()
        {
            t = ut = fixedTime = 0; dt = udt = 0; scale = 1; fdt = 0.02f; frameCount = 0; inFixed = false;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// These values are fixed: the stub always reports an Android mobile player outside the
        /// editor, whereas Unity reports the platform actually running.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Also fixed, rather than taken from the build's player settings.
        /// </summary>
        public static string version => "1.0";
        public static string identifier => "com.tricks.game";
        public static string productName => "Tricks";
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("TRICKS_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tricks");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// OpenURL and Quit only print, while Unity opens the link or closes the player.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("[Application] OpenURL " + url);
        public static void Quit() => Host.Print("[Application] Quit");
    }

    // Kept in memory, written to <persistentDataPath>/playerprefs.txt by Save; read lazily (again after UnloadScene).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        internal static void Clear() => data = null;
        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length < 3) continue;
                        var key = Uri.UnescapeDataString(p[1]); var v = Uri.UnescapeDataString(p[2]);
                        data[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetFloat(string key, float value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() => Data.Clear();
        /// <summary>
        /// Nothing reaches disk until Save is called. Unity also writes PlayerPrefs when the
        /// application quits, which this stub does not.
        /// </summary>
        public static void Save() =>
            File.WriteAllLines(FilePath, Data.Select(kv => $"{(kv.Value is int ? "i" : kv.Value is float ? "f" : "s")}\t{Uri.EscapeDataString(kv.Key)}\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Host.Print("[Warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Host.Error(message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        /// <summary>
        /// Only the type name and message are printed, while Unity also logs the stack trace.
        /// </summary>
        public static void LogException(Exception exception) => Host.Error($"{exception.GetType().Name}: {exception.Message}");
        /// <summary>
        /// DrawLine and DrawRay do nothing, while Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    // Set by the host: Input.SetKey(KeyCode.Space, true) between frames; down/up edges last until the next frame ends.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) down.Add(key);
            else if (!isDown && held.Remove(key)) up.Add(key);
        }
        // Host side: the touches seen this frame (cleared with SetTouches()).
        public static void SetTouches(params Touch[] list) { touchList.Clear(); touchList.AddRange(list); }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        /// <summary>
        /// Settable here so the host can move it, while Unity's mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); touchList.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait 1080 by 1920 at 420 dpi, while Unity reports the real display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    // Stands in for the remote config server: key=value lines from the file named by TRICKS_REMOTE (default ./remote.txt).
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static Dictionary<string, string> values;
        internal static bool pending;
        internal static void Clear() { values = null; pending = false; Updated = null; }
        internal static void Raise() => Updated?.Invoke();
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                var path = Environment.GetEnvironmentVariable("TRICKS_REMOTE");
                if (string.IsNullOrEmpty(path)) path = "remote.txt";
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0 && !line.TrimStart().StartsWith("#")) values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                    }
                return values;
            }
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static bool GetBool(string key, bool defaultValue = false) =>
            Values.TryGetValue(key, out var v) ? v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase) : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Values stay as first read from the file. Unity's ForceUpdate fetches fresh settings from
        /// the server before Updated fires.
        /// </summary>
        public static void ForceUpdate() => Host.Later(() => Updated?.Invoke());
    }

    public static class Resources
    {
        /// <summary>
        /// Frees nothing and returns a new AsyncOperation, while Unity unloads assets that are no
        /// longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static Color ambientLight { get; set; }
    }
}
