using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Narration
{
    /// <summary>Margaret's lines on the radio for a reaction, one drawn at random when the reaction holds.</summary>
    [CreateAssetMenu(fileName = "MargaretReaction", menuName = "ValleLia/TacticMap/Narration/MargaretReaction")]
    public class MargaretReaction : RentetorScriptableObject
    {
        [SerializeField] private List<LocalizedStringHandler> _lines = new List<LocalizedStringHandler>();

        protected virtual bool IsValid() => true;

        public bool TryGetLine(out LocalizedStringHandler line)
        {
            line = IsValid() && !_lines.IsNullOrEmpty() ? _lines.Random() : null;
            return line != null;
        }
    }
}
