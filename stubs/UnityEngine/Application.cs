// Stand-in for Unity's Application (not the engine): the host sets persistentDataPath to its save folder; OpenURL is recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Stand-in only: settable so the host can point it at its save folder.
        // Setting it starts the player log anew there (Player.log), as each start of the Unity player does.
        public static string persistentDataPath
        {
            get => s_persistentDataPath;
            set
            {
                s_persistentDataPath = value;
                Directory.CreateDirectory(value);
                File.WriteAllText(PlayerLog, string.Empty);
            }
        }

        private static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "PlayerRunSaves");

        // Stand-in only: the player log, which Debug writes.
        public static string PlayerLog => Path.Combine(persistentDataPath, "Player.log");

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;

        // Stand-in only: the URLs opened so far (nothing is launched); cleared by PlayerLoopStandIn.Reset.
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.Error.WriteLine("OpenURL: " + url);
        }
    }
}
