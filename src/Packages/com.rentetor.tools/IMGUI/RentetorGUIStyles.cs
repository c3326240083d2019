using UnityEngine;

namespace Rentetor.Tools.IMGUI
{
    /// <summary>The IMGUI styles the admin windows share.</summary>
    public static class RentetorGUIStyles
    {
        private static GUIStyle _boldTitleCentered;
        private static GUIStyle _buttonToggle;

        public static GUIStyle BoldTitleCentered => _boldTitleCentered ??= new GUIStyle { fontStyle = FontStyle.Bold };

        /// <summary>A toggle drawn as a button.</summary>
        public static GUIStyle ButtonToggle => _buttonToggle ??= new GUIStyle(UnityEngine.GUI.skin.button);
    }
}
