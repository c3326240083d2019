// Stand-in for Unity's Debug (not the engine): logs go to standard error, and to the player log (Application.PlayerLog).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string kind, object message)
        {
            string line = kind + (message ?? "Null");
            Console.Error.WriteLine(line);
            try
            {
                File.AppendAllText(Application.PlayerLog, line + "\n");
            }
            catch (IOException) { }
        }

        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context is ignored in this stub, unlike Unity, which links the log entry to that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}
