// Stand-in for Unity's Debug (not the engine): logs go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string kind, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(kind == null ? text : kind + ": " + text);
        }

        public static void Log(object message) => Write(null, message, null);
        public static void Log(object message, Object context) => Write(null, message, context);
        public static void LogWarning(object message) => Write("Warning", message, null);
        public static void LogWarning(object message, Object context) => Write("Warning", message, context);
        public static void LogError(object message) => Write("Error", message, null);
        public static void LogError(object message, Object context) => Write("Error", message, context);
        public static void LogException(Exception exception) => Write("Exception", exception, null);
        public static void LogException(Exception exception, Object context) => Write("Exception", exception, context);
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", "", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed", message, null); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write("Assertion failed", message, context); }
    }
}
