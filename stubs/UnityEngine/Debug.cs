// Stand-in for UnityEngine.Debug: writes the game's log to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, which gives false in a non-development player
        /// build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        private static void Write(LogType type, string message, string stackTrace)
        {
            var line = type == LogType.Log ? message : type + ": " + message;
            if (type == LogType.Log) Console.Out.WriteLine(line); else Console.Error.WriteLine(line);
            Application.RaiseLog(message, stackTrace, type);
        }

        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", Environment.StackTrace); }
        /// <summary>
        /// The context object is ignored here, whereas Unity uses it to highlight that object from
        /// the Editor console.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", Environment.StackTrace); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", Environment.StackTrace); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", Environment.StackTrace); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message?.ToString(), Environment.StackTrace); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
