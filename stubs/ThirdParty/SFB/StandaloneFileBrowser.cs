// Stand-in for the StandaloneFileBrowser plug-in (not the real package): no window opens; each dialog is answered as a user
// accepting its default, in the given folder or else the folder that holds the save folder.
using System.IO;
using System.Linq;
using UnityEngine;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>The chosen file: the newest one with that extension in the folder, or none.</summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            string folder = Folder(directory);
            if (!Directory.Exists(folder)) return new string[0];
            return Directory.GetFiles(folder, "*." + extension).OrderByDescending(File.GetLastWriteTimeUtc).Take(multiselect ? int.MaxValue : 1).ToArray();
        }

        /// <summary>The chosen path: the default name, with its extension, in the folder.</summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            string path = Path.Combine(Folder(directory), defaultName + "." + extension);
            if (File.Exists(path)) File.Delete(path); // the user confirmed replacing it
            return path;
        }

        private static string Folder(string directory) => string.IsNullOrEmpty(directory)
            ? Path.GetDirectoryName(Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar))
            : directory;
    }
}
