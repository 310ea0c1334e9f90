// Stand-in for the engine's runtime services: Time, Input, Debug, Application, Random, Screen, PlayerPrefs and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time => (float)Loop.time;
        public static float deltaTime => Loop.FrameTime * timeScale;
        /// <summary>
        /// The fixed step here always equals the frame time and can't be set. In Unity it is a
        /// separate settable value that does not follow the frame rate.
        /// </summary>
        public static float fixedDeltaTime => Loop.FrameTime;
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Loop.keysNow.Contains(key);
        public static float GetAxis(string axisName) => Loop.axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Loop.Print(Convert.ToString(message, CultureInfo.InvariantCulture));
        public static void LogError(object message) => Loop.Print("ERROR: " + Convert.ToString(message, CultureInfo.InvariantCulture));
        /// <summary>
        /// Draws nothing in this stub. Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address with a "[url] " prefix, which the samples check reads back from
        /// the log. Unity opens the address in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Loop.Print("[url] " + url);
        public static string loadedLevelName => Loop.ActiveScene;
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        /// <summary>Both ends are included.</summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, while Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>Saved settings, kept in a file: PLAYERPREFS_FILE, else playerprefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.txt";

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                        values[f[0]] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture)
                                     : f[1] == "float" ? float.Parse(f[2], CultureInfo.InvariantCulture)
                                     : (object)f[2].Replace("\\n", "\n");
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        /// <summary>Every saved setting (for the host's prefs command and the tests).</summary>
        public static IEnumerable<KeyValuePair<string, object>> All => Values.OrderBy(kv => kv.Key);

        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv =>
            kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" +
            Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n")));
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Has no progress, isDone or allowSceneActivation, unlike Unity's AsyncOperation, so nothing
    /// can follow a load through it.
    /// </summary>
    public sealed class AsyncOperation : YieldInstruction { }

    /// <summary>Loads happen at the end of the frame: every root object not kept is destroyed, then the scene's builder runs.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Loop.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Loop.RequestLoad(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Loop.RequestLoad(sceneName);
            return new AsyncOperation();
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Loop.RequestLoad(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
