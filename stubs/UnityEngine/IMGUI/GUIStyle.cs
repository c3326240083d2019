// Stand-in for Unity's GUIStyle and GUISkin (not the engine): plain style values; nothing is rendered.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Only fontStyle is copied, while Unity's copy constructor copies every style setting.
        /// </summary>
        public GUIStyle(GUIStyle other) { if (other != null) fontStyle = other.fontStyle; }

        public FontStyle fontStyle { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle button { get; } = new GUIStyle();
    }
}
