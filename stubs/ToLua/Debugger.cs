// Stand-in for tolua's Debugger, ILogger and StringBuilderCache: the game's log calls, written
// to the engine stand-in's Debug log (which also hands them to Application.logMessageReceived).
using System;
using System.Text;
using UnityEngine;

namespace LuaInterface
{
    public interface ILogger
    {
        void Log(string msg, string stack, LogType type);
    }

    public static class Debugger
    {
        /// <summary>Off: Log and LogWarning are dropped; errors always go through.</summary>
        public static bool useLog = true;
        /// <summary>A stack the caller captured for the next warning or error (the logger reads and clears it).</summary>
        public static string threadStack = string.Empty;
        public static ILogger logger;

        public static void Log(string str)
        {
            if (useLog) Debug.Log(str);
        }

        public static void Log(string format, params object[] args)
        {
            if (useLog) Debug.Log(string.Format(format, args));
        }

        public static void LogWarning(string str)
        {
            if (useLog) Debug.LogWarning(str);
        }

        public static void LogWarning(string format, params object[] args)
        {
            if (useLog) Debug.LogWarning(string.Format(format, args));
        }

        public static void LogError(string str)
        {
            Debug.LogError(str);
        }

        public static void LogError(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }
    }

    public static class StringBuilderCache
    {
        [ThreadStatic] static StringBuilder cached;

        public static StringBuilder Acquire(int capacity = 256)
        {
            StringBuilder sb = cached;
            if (sb == null) return new StringBuilder(capacity);
            cached = null;
            sb.Clear();
            return sb;
        }

        public static string GetStringAndRelease(StringBuilder sb)
        {
            string s = sb.ToString();
            cached = sb;
            return s;
        }
    }
}
