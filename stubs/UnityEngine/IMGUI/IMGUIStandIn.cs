// Stand-in for the IMGUI input and screen (not the engine): the host presses buttons by label and reads what was drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class IMGUIStandIn
    {
        static string s_press;
        static List<string> s_drawing = new List<string>();
        static List<string> s_labels = new List<string>();

        // Queues a press for the next OnGUI pass: the first enabled Button (or Toggle) drawn with that label takes it, once.
        // A press no control takes during that pass is dropped.
        public static void Press(string label) => s_press = label;

        public static bool PressPending => s_press != null;

        // The button, label and toggle texts drawn in the last completed OnGUI pass, in order.
        public static IReadOnlyList<string> Labels => s_labels;

        internal static void BeginPass()
        {
            s_drawing = new List<string>();
        }

        internal static void EndPass()
        {
            s_labels = s_drawing;
            s_press = null;
        }

        internal static void Record(string text) => s_drawing.Add(text ?? "");

        internal static bool Take(string label)
        {
            if (s_press == null || s_press != label || !GUI.enabled) return false;
            s_press = null;
            return true;
        }

        internal static void Reset()
        {
            s_press = null;
            s_drawing = new List<string>();
            s_labels = new List<string>();
            GUI.enabled = true;
            GUI.color = Color.white;
            GUIUtility.systemCopyBuffer = "";
        }
    }
}
