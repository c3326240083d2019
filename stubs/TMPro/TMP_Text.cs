// Stand-in for TextMesh Pro's TMP_Text (not the real package): holds its text, style and how many characters show; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private static readonly Regex s_RichTextTag = new Regex("<[^<>]*>");

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected TMP_StyleSheet m_StyleSheet;
        [SerializeField] protected TMP_Style m_TextStyle;

        public string text
        {
            get => m_text;
            set => m_text = value;
        }

        /// <summary>How many characters show (typewriter effects).</summary>
        public int maxVisibleCharacters
        {
            get => m_maxVisibleCharacters;
            set => m_maxVisibleCharacters = value;
        }

        public TMP_StyleSheet styleSheet
        {
            get => m_StyleSheet;
            set => m_StyleSheet = value;
        }

        public TMP_Style textStyle
        {
            get => m_TextStyle;
            set => m_TextStyle = value;
        }

        public void SetText(string sourceText) => text = sourceText;

        /// <summary>The layout of the given text: its characters once rich-text tags are taken out.</summary>
        public TMP_TextInfo GetTextInfo(string text)
            => new TMP_TextInfo { characterCount = string.IsNullOrEmpty(text) ? 0 : s_RichTextTag.Replace(text, string.Empty).Length };
    }
}
