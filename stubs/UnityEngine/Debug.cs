// Stand-in for UnityEngine.Debug and UnityEngine.LogType: log lines go to Headless.Log (and to
// Headless.Echo when set) and to Application.logMessageReceived. This is a release player build,
// so isDebugBuild is false.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The log types use the engine's numbering, and every Debug log or failed assert goes to
    /// Headless.Write with its type.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Headless.Write(LogType.Log, message); }
        /// <summary>
        /// The context object is dropped; in the engine it only links the console entry to that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) { Headless.Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Headless.Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Headless.Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Headless.Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Headless.Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Headless.Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Headless.Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Headless.Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Headless.Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Headless.Write(LogType.Exception, exception); }
        public static void Assert(bool condition)
        {
            if (!condition) Headless.Write(LogType.Assert, "Assertion failed");
        }
        public static void Assert(bool condition, object message)
        {
            if (!condition) Headless.Write(LogType.Assert, message);
        }

        // nothing is drawn headless
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
