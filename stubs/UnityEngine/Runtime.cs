// Stand-in for the Unity engine's runtime services (not Unity): Time, Input, Application,
// PlayerPrefs (in memory), Debug, SystemInfo, the Android bridge, WWW (a real HTTP GET) and the
// coroutine yield types.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Global: it survives scene loads, as in Unity.</summary>
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>Unscaled game time, which runs on while timeScale is 0.</summary>
        internal static float realtime;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) { held.Add(key); down.Add(key); }

        internal static void EndFrame() { Clear(); }
        internal static void Clear() { held.Clear(); down.Clear(); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        /// <summary>The desktop platform unless the host sets Android.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool hasQuit;

        public static void LoadLevel(int index) { Engine.Request(Engine.SceneAt(index)); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.Request(name); }
        public static void Quit() { hasQuit = true; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        /// <summary>Every error logged since the start, for the host to read.</summary>
        public static readonly List<string> errors = new List<string>();

        public static void Log(object message) { Console.Error.WriteLine(message); }

        public static void LogError(object message)
        {
            errors.Add("" + message);
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception e) { LogError(e); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
    }

    public class AndroidJavaObject
    {
        /// <summary>The device's account, given by the host; empty by default.</summary>
        public static string accountName = "", accountEmail = "";

        public T Call<T>(string method) { return (T)(object)(method == "getName" ? accountName : method == "getEmail" ? accountEmail : null); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string field) where T : new() { return new T(); }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float until;

        public WaitForSecondsRealtime(float seconds) { until = Time.realtime + seconds; }
    }

    /// <summary>Makes its HTTP GET at once; error is set when the request fails or answers an error status.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text = "", error;

        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
