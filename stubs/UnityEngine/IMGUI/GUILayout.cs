// Stand-in for Unity's GUILayout (not the engine): controls record their text; a Button returns true when the host pressed its label.
using System;

namespace UnityEngine
{
    // Layout hints: nothing is laid out.
    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => Button(new GUIContent(text), null, options);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Button(new GUIContent(text), style, options);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => Button(content, null, options);

        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            IMGUIStandIn.Record(content.text);
            return IMGUIStandIn.Take(content.text);
        }

        public static void Label(string text, params GUILayoutOption[] options) => IMGUIStandIn.Record(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => IMGUIStandIn.Record(text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => IMGUIStandIn.Record(content.text);
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => IMGUIStandIn.Record(content.text);

        // A press on the toggle's label flips it.
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Toggle(value, text, null, options);
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            IMGUIStandIn.Record(text);
            return IMGUIStandIn.Take(text) ? !value : value;
        }

        // Nothing is typed into IMGUI fields: the text comes back unchanged.
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;

        // Draws the window's content at once.
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func?.Invoke(id);
            // The rect comes back as given, while Unity's returns the window's rect after layout
            // and dragging.
            return screenRect;
        }

        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        /// <summary>
        /// The expand flag is dropped because this option carries no value, unlike Unity's.
        /// </summary>
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();

        public sealed class HorizontalScope : IDisposable { public void Dispose() { } }
        public sealed class VerticalScope : IDisposable { public void Dispose() { } }
    }
}
