/*
 * Replaces each "[key]" in a text with its value, making one pass per keyword in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Missions.UI
{
    /// <summary>Expands the keywords of a text ("[coins]" to its icon or name...).</summary>
    [CreateAssetMenu(fileName = "Formatter", menuName = "ValleLia/Missions/Formatter")]
    public class Formatter : RentetorScriptableObject
    {
        [Serializable]
        private class Keyword
        {
            public string key;
            public string value;
        }

        [SerializeField] private List<Keyword> _keywords = new List<Keyword>();

        public string ExpandKeywords(string text)
        {
            // Null or empty text comes back unchanged.
            if (string.IsNullOrEmpty(text)) return text;
            foreach (Keyword keyword in _keywords)
            {
                // Order matters: a value containing another keyword's bracketed key is expanded
                // only if that keyword comes later. For example, "Get [coins]" with coins set to
                // "10 gold" gives "Get 10 gold".
                text = text.Replace("[" + keyword.key + "]", keyword.value);
            }
            return text;
        }
    }
}
