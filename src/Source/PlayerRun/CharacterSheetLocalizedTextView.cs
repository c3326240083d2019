/*
 * Looks up a localized string for the current character sheet in a table and pushes it to a
 * localized string target.
 */
using System.Diagnostics.CodeAnalysis;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterSheetLocalizedTextView : CharacterSheetUiElement
    {
        [SerializeField] private CharacterLocalizedTextTable _table;
        [SerializeField] private LocalizeStringValueTarget _target;
        
        protected override void SetUp(CharacterSheet sheet)
        {
            // A missing table entry is handled like a missing sheet, so the target is cleared
            // rather than keeping the previous character's text.
            if (sheet == null || !_table.TryGetValue(sheet, out LocalizedStringHandler result))
            {
                _target.SafeSetValue(null);
                return;
            }
            
            _target.SafeSetValue(result);
        }
    }
}
