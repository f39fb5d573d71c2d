/*
 * A stand-in for the Unity engine (the engine itself is not rebuilt): its services, written from
 * what the game's scripts call. Time advances by a fixed step of 1/targetFrameRate a frame;
 * PlayerPrefs keeps its keys in one JSON file (PlayerPrefs.path) so saved data survive a restart;
 * JsonUtility goes through System.Text.Json over public fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public class Time
    {
        internal static double now;

        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        /// <summary>Seconds of game time since the start.</summary>
        public static float time => (float)now;
    }

    public static class Application
    {
        internal static bool quitRequested;

        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying => true;

        /// <summary>The player loop ends after the current frame.</summary>
        public static void Quit() => quitRequested = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The first active camera.</summary>
        public static Camera main => GameObject.all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;

        public static int height { get; internal set; } = 1280;
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that holds the saved keys; tests point it elsewhere.</summary>
        public static string path = "PlayerPrefs.json";
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys => keys ??= File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Keys.ContainsKey(key);

        public static string GetString(string key) => Keys.TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value) => Keys[key] = value;

        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Keys));
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public static class SceneManager
    {
        /// <summary>No scene is ever unloaded here: the one scene lives until the game quits.</summary>
#pragma warning disable CS0067
        public static event Action<Scene> sceneUnloaded;
#pragma warning restore CS0067
    }
}

namespace UnityEngine.SocialPlatforms
{
    // ButtonRePlay.cs imports this namespace and uses nothing from it.
    internal static class Unused { }
}
