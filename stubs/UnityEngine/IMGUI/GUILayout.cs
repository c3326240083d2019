// Stand-in for Unity's GUILayout (not the engine): controls record their text; a Button returns true when the host pressed its label.
using System;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly object m_Value;
        internal GUILayoutOption(string kind, object value) { m_Kind = kind; m_Value = value; }
    }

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

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }

        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand);

        public class HorizontalScope : IDisposable
        {
            public HorizontalScope(params GUILayoutOption[] options) => BeginHorizontal(options);
            public HorizontalScope(GUIStyle style, params GUILayoutOption[] options) => BeginHorizontal(style, options);
            public void Dispose() => EndHorizontal();
        }

        public class VerticalScope : IDisposable
        {
            public VerticalScope(params GUILayoutOption[] options) => BeginVertical(options);
            public VerticalScope(GUIStyle style, params GUILayoutOption[] options) => BeginVertical(style, options);
            public void Dispose() => EndVertical();
        }
    }
}
