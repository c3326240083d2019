using UnityEngine;

namespace Rentetor.Tools.IMGUI
{
    public static class RectGUIExtensions
    {
        /// <summary>Draws a box with <paramref name="content"/> at the rect, its position taken at <paramref name="pivot"/> of its size.</summary>
        public static void GUIBox(this Rect rect, GUIContent content, Vector2 pivot)
        {
            UnityEngine.GUI.Box(new Rect(rect.x - rect.width * pivot.x, rect.y - rect.height * pivot.y, rect.width, rect.height), content);
        }
    }
}
