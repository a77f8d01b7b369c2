// Stand-in of the Unity engine's services for building and running the game scripts here: the
// console log, PlayerPrefs (kept in memory), the device's memory, remote settings (no service
// here, so the defaults), resources beside the program and the scene manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This machine's memory in megabytes.
        /// </summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }

    public static class RemoteSettings
    {
        /// <summary>
        /// No remote settings service is reached here, so every key has its default.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            return defaultValue;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/&lt;path&gt;.* beside the running program; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static void LoadScene(string sceneName)
        {
            activeScene.name = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }
    }
}
