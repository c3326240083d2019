/*
 * Writes the text found for the current character sheet in a text table to both a string target
 * and a TMP text.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterSheetTextView : CharacterSheetUiElement
    {
        [SerializeField] private CharacterTextTable _table;
        [SerializeField] private StringTarget _target;
        [SerializeField] private TMP_Text _text;
        
        protected override void SetUp(CharacterSheet sheet)
        {
            // When there is no sheet or no entry, both outputs are set to an empty string, so they
            // stay in step.
            if (sheet == null || !_table.TryGetText(sheet, out string text))
            {
                _target.SafeSetValue(string.Empty);
                _text.SafeSetText(string.Empty);
                return;
            }
            
            _target.SafeSetValue(text);
            _text.SafeSetText(text);
        }
    }
}
