using UnityEngine;

namespace Rentetor.Tools.IMGUI
{
    /// <summary>IMGUI fields the admin windows share.</summary>
    public static class IMGUIUtility
    {
        /// <summary>A labelled integer field; the typed value is clamped to [min, max], a value that does not parse keeps the old one.</summary>
        public static int LayoutIntField(string label, int value, int min, int max, params GUILayoutOption[] options)
        {
            return LayoutIntField(new GUIContent(label), value, min, max, options);
        }

        public static int LayoutIntField(GUIContent label, int value, int min, int max, params GUILayoutOption[] options)
        {
            using (new GUILayout.HorizontalScope())
            {
                GUILayout.Label(label);
                string text = GUILayout.TextField(value.ToString(), options);
                return int.TryParse(text, out int typed) ? Mathf.Clamp(typed, min, max) : value;
            }
        }

        /// <summary>A toggle; returns true when the user changed it, with the new state in <paramref name="toggled"/>.</summary>
        public static bool Toggle(string label, bool value, out bool toggled, params GUILayoutOption[] options)
        {
            toggled = GUILayout.Toggle(value, label, options);
            return toggled != value;
        }
    }
}
