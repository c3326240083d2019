// Stand-in for TextMesh Pro's TMP_Style (not the real package): a named style, the tags it opens and closes.
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_Style
    {
        [SerializeField] private string m_Name;
        [SerializeField] private string m_OpeningDefinition;
        [SerializeField] private string m_ClosingDefinition;

        public TMP_Style(string styleName, string styleOpeningDefinition, string styleClosingDefinition)
        {
            m_Name = styleName;
            m_OpeningDefinition = styleOpeningDefinition;
            m_ClosingDefinition = styleClosingDefinition;
        }

        public string name => m_Name;
        public string styleOpeningDefinition => m_OpeningDefinition;
        public string styleClosingDefinition => m_ClosingDefinition;
    }
}
