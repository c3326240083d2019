/*
 * Holds the IMGUI styles the admin windows share, each built on first access and then cached in a
 * static field, so every later access returns that same instance.
 */
using UnityEngine;

namespace Rentetor.Tools.IMGUI
{
    /// <summary>The IMGUI styles the admin windows share.</summary>
    public static class RentetorGUIStyles
    {
        private static GUIStyle _boldTitleCentered;
        private static GUIStyle _buttonToggle;
        private static GUIStyle _boldTitle;
        private static GUIStyle _title;

        /// <summary>
        /// Each bold style is its own GUIStyle object, so changing one's settings leaves the other
        /// unchanged.
        /// </summary>
        public static GUIStyle BoldTitleCentered => _boldTitleCentered ??= new GUIStyle { fontStyle = FontStyle.Bold };
        public static GUIStyle BoldTitle => _boldTitle ??= new GUIStyle { fontStyle = FontStyle.Bold };
        public static GUIStyle Title => _title ??= new GUIStyle();

        /// <summary>A toggle drawn as a button.</summary>
        public static GUIStyle ButtonToggle => _buttonToggle ??= new GUIStyle(UnityEngine.GUI.skin.button);
    }
}
