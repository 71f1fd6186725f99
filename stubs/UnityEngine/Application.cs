// Stands in for the Unity engine's Application: level loading (the player maps each level name to
// the main component that level holds), the persistent data folder, the log callback and platform.
using System;
using System.IO;

namespace UnityEngine
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        private static LogCallback _logCallback;
        internal static string _loadedLevelName = string.Empty;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isQuitting { get; private set; }

        /// <summary>
        /// The device's network: this machine always reaches the stand-in server over its local network.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        /// <summary>The app's version, from the setting APP_VERSION (default 1.0.0), as a build would carry it.</summary>
        public static string version { get; set; } = Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0.0";

        public static string loadedLevelName
        {
            get { return _loadedLevelName; }
        }

        public static bool isLoadingLevel
        {
            get { return false; }
        }

        /// <summary>The folder PersistentData/ under the working directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return EngineLoop.DataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(EngineLoop.DataPath ?? Directory.GetCurrentDirectory(), "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return persistentDataPath; }
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            _logCallback = handler;
        }

        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            _logCallback = handler;
        }

        internal static void WriteLog(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            LogCallback callback = _logCallback;
            if (callback != null)
            {
                callback(condition, stackTrace, type);
            }
        }

        public static void Quit()
        {
            isQuitting = true;
        }

        /// <summary>The address OpenURL was last asked to open: the stand-in records it and opens nothing.</summary>
        public static string openedURL { get; private set; }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }

        public static void LoadLevel(string name)
        {
            LoadLevelAsync(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Load(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Load(name, true);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            return Load(name, true);
        }

        private static AsyncOperation Load(string name, bool additive)
        {
            if (!EngineLoop.HasLevel(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op._additive = additive;
            EngineLoop.LoadLevel(name, op);
            return op;
        }

        internal static void ResetState()
        {
            _loadedLevelName = string.Empty;
            _logCallback = null;
            isQuitting = false;
            openedURL = null;
        }
    }
}
