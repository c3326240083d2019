// Stand-in for Unity's GUIUtility (not the engine): the clipboard, and ExitGUI (ends the OnGUI call quietly, as in Unity).
using System;

namespace UnityEngine
{
    public sealed class ExitGUIException : Exception { }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
        public static void ExitGUI() => throw new ExitGUIException();
    }
}
