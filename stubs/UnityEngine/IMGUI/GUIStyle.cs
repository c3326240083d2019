// Stand-in for Unity's GUIStyle and GUISkin (not the engine): plain style values; nothing is rendered.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { name = other.name; fontStyle = other.fontStyle; } }

        public string name { get; set; } = "";
        public FontStyle fontStyle { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle { name = "label" };
        public GUIStyle button { get; } = new GUIStyle { name = "button" };
    }
}
