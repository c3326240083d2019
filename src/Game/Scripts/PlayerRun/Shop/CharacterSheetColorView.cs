/*
 * Tints a color target with the color that _table holds for the current character sheet, or white
 * when there is no sheet or no entry.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;

using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.Tables;

namespace Rentetor.ValleLia.PlayerRun
{
    class CharacterSheetColorView : CharacterSheetUiElement
    {
        [SerializeField] CharacterColorTable _table;
        [SerializeField] ColorTarget _target;

        protected override void SetUp(CharacterSheet sheet)
        {
            // The null check runs first, so the table is never queried with a null sheet.
            if(sheet == null || !_table.TryGetValue(sheet, out var color))
            {
                _target.SafeSetValue(Color.white);
                return;
            }

            _target.SafeSetValue(color);
        }
    }
}
