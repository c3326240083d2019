// Stand-in for Unity's GUI (not the engine): IMGUI state and the controls src/ draws; controls report to IMGUIStandIn.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static bool enabled { get; set; } = true;
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get; } = new GUISkin();

        // Draws the window's content at once.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func?.Invoke(id);
            return clientRect;
        }
    }
}
