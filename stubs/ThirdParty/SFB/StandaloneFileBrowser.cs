// Stand-in for the StandaloneFileBrowser plug-in (not the real package): there are no file dialogs here, so every dialog is cancelled (empty selection).
namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>The chosen files: none.</summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) => new string[0];

        /// <summary>The chosen path: empty (cancelled).</summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension) => string.Empty;
    }
}
