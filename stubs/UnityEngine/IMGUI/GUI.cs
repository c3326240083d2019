// Stand-in for Unity's GUI (not the engine): the IMGUI state src/ reads and sets; controls report to IMGUIStandIn.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static bool enabled { get; set; } = true;
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get; } = new GUISkin();

        // A box's lines are recorded as one.
        public static void Box(Rect position, GUIContent content) => IMGUIStandIn.Record(content.text.Replace("\n", " / "));
    }
}
