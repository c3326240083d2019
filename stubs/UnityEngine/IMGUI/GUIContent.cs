// Stand-in for Unity's GUIContent (not the engine): a control's text (its tooltip is not shown).
namespace UnityEngine
{
    public class GUIContent
    {
        public string text { get; }

        public GUIContent(string text) { this.text = text ?? ""; }
        /// <summary>
        /// The tooltip is dropped, while Unity's GUIContent keeps it in its tooltip property.
        /// </summary>
        public GUIContent(string text, string tooltip) : this(text) { }
    }
}
