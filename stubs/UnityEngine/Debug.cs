// Stand-in for Unity's Debug (not the engine): logs go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string kind, object message) => Console.Error.WriteLine(kind + (message ?? "Null"));

        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}
