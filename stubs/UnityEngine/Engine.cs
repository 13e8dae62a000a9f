// Stand-in for Unity's engine services: Time, Input, Random, Debug, Application, Screen, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        internal static double time, unscaledTime;
        internal static int frameCount;
    }

    public static class Input
    {
        // Set by the host for the frame of a tap or click.
        public static bool Fire1Down;
        public static bool GetButtonDown(string button) => button == "Fire1" && Fire1Down;
    }

    public static class Random
    {
        static readonly System.Random generator = int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out var seed)
            ? new System.Random(seed) : new System.Random();
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        /// <summary>
        /// Warnings and errors print like Log, with no log type or stack trace as in Unity.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string identifier = "com.example.game";
        /// <summary>
        /// Read once at startup; Unity's property reports the current state each time it is read.
        /// </summary>
        public static readonly NetworkReachability internetReachability = NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    // Kept in the text file named by UNITY_PLAYERPREFS, one key=value a line.
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt";
        static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // Used by the host: the prefab leaves the scene and is loaded under this path.
        public static void Register(string path, GameObject prefab)
        {
            Object.roots.Remove(prefab);
            prefabs[path] = prefab;
        }

        public static Object Load(string path) => Load(path, typeof(AudioClip));

        // Missing art is a blank placeholder named after its file.
        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture { name = name };
            // An unknown path yields a new placeholder; Unity's Resources.Load returns null.
            return new AudioClip { name = name };
        }
    }
}
