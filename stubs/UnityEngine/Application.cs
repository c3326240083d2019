// Stand-in for Unity's Application (not the engine): the host sets persistentDataPath to its save folder; OpenURL is recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Stand-in only: settable so the host can point it at its save folder.
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "PlayerRunSaves");

        public static bool isPlaying => true;
        public static bool isEditor => false;

        // Stand-in only: the URLs opened so far (nothing is launched); cleared by PlayerLoopStandIn.Reset.
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.Error.WriteLine("OpenURL: " + url);
        }
    }
}
