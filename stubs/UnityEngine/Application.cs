// Stand-in for UnityEngine.Application: this run's facts, the log event, and Quit, which sends
// OnApplicationQuit and raises quitting so that the host stops its frames.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Action<bool> focusChanged;

        /// <summary>
        /// isPlaying is always true and isEditor always false here, while Unity reports whether
        /// play mode is running and whether the Editor hosts it.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isFocused { get; private set; } = true;
        /// <summary>
        /// version and internetReachability can be set here, while Unity's are read-only.
        /// </summary>
        public static string version { get; set; } = "1.25.3";
        public static string identifier { get { return "com.calnero.game"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>A folder under the system temp folder that keeps saved files between runs.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "calnero-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }


        /// <summary>The game's data/ folder, copied beside the program.</summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "data"); } }

        /// <summary>
        /// Only logs the URL, while Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            quitting?.Invoke();
        }

        internal static void SetFocus(bool focus)
        {
            isFocused = focus;
            focusChanged?.Invoke(focus);
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(message, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(message, stackTrace, type);
        }

        internal static void ResetState()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            quitting = null;
            focusChanged = null;
            isFocused = true;
        }
    }
}
