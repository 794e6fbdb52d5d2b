// Stand-in for Unity 4's static services the scripts call: Time, Random, Application, Resources,
// PlayerPrefs, Debug, Screen, GUI, Gizmos, Handheld, and the RequireComponent attribute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Unity smooths delta time over recent frames, but this stub returns the raw deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Random
    {
        static int current = Environment.TickCount;
        static System.Random generator = new System.Random(current);

        public static int seed
        {
            get { return current; }
            set { current = value; generator = new System.Random(value); }
        }

        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        /// <summary>
        /// Unity's float Range can return max. NextDouble stays below 1, so here max itself never
        /// comes back when max exceeds min.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Loads the level at the end of the frame; the host's builder for the name makes it.</summary>
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object found;
            return Engine.Resources.TryGetValue(path, out found) ? found : null;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            return Engine.Resources.Where(r => r.Key.StartsWith(path + "/") && systemTypeInstance.IsInstanceOfType(r.Value))
                .OrderBy(r => r.Key, StringComparer.Ordinal).Select(r => r.Value).ToArray();
        }

        /// <summary>
        /// Does nothing and returns nothing. Unity unloads assets that are no longer referenced and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>
    /// Saved ints, kept in a file outside the repository: the file named by the setting
    /// UNITY_PLAYERPREFS, else PlayerPrefs.txt in the user's local data folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (!string.IsNullOrEmpty(setting)) return setting;
                string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(string.IsNullOrEmpty(data) ? Path.GetTempPath() : data, "unity-standin", "PlayerPrefs.txt");
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(v => v.Key + "\t" + v.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Unity keeps changes in memory until PlayerPrefs.Save or quit. This stub rewrites the
            // whole file on every SetInt.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1136 by 640 here, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }

    /// <summary>Draws nothing: keeps the last box for the host to read.</summary>
    public static class GUI
    {
        public static Rect lastBoxRect { get; internal set; }
        public static string lastBoxText { get; internal set; }

        public static void Box(Rect position, string text)
        {
            lastBoxRect = position;
            lastBoxText = text;
        }
    }

    /// <summary>Draws nothing: keeps the last sphere for the host to read.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Color lastSphereColor { get; internal set; }
        public static Vector3 lastSphereCenter { get; internal set; }
        public static float lastSphereRadius { get; internal set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
            lastSphereColor = color;
            lastSphereCenter = center;
            lastSphereRadius = radius;
        }
    }

    /// <summary>The device's activity indicator: there is no device, so it does nothing.</summary>
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }

        public static void StartActivityIndicator() { }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
