// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Debug: log lines to the console, and to whoever listens (the start, the tests, Application's callbacks).
using System;
namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public static class Debug {
        /// <summary>Raised for every Debug.Log* line, with its text and kind.</summary>
        public static event Action<string, LogType> Logged;
        public static bool isDebugBuild;

        static void Write(object o, LogType t, string stack) {
            string s = o == null ? "Null" : o.ToString();
            Console.WriteLine(t == LogType.Log ? s : t + ": " + s);
            Logged?.Invoke(s, t);
            Application.s_logCallback?.Invoke(s, stack ?? "", t);
        }
        public static void Log(object o) { Write(o, LogType.Log, null); }
        public static void Log(object o, Object c) { Write(o, LogType.Log, null); }
        public static void LogError(object o) { Write(o, LogType.Error, null); }
        public static void LogError(object o, Object c) { Write(o, LogType.Error, null); }
        public static void LogWarning(object o) { Write(o, LogType.Warning, null); }
        public static void LogWarning(object o, Object c) { Write(o, LogType.Warning, null); }
        public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception, e.StackTrace); }
        public static void DrawLine(Vector3 a, Vector3 b) {}
        public static void DrawLine(Vector3 a, Vector3 b, Color c) {}
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) {}
        public static void DrawRay(Vector3 a, Vector3 b) {}
        public static void DrawRay(Vector3 a, Vector3 b, Color c) {}
        public static void Break() {}
    }
}
