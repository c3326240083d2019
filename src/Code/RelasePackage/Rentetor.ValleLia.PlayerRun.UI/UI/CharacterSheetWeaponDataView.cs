/*
 * Shows the saved weapon data of one inspector-chosen slot for a party member, in a single weapon
 * view. The save data is queried with the character's party index and that slot id. The result is
 * wrapped in a context that is reused across refreshes.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterSheetWeaponDataView : CharacterSheetUiElement
    {
        [SerializeField] private PartySaveData _playerParty = null;
        [SerializeField] private WeaponsTable _weaponsTable = null;
        [SerializeField] private WeaponSlotsConstraints _slots = default;
        [SerializeField] private string _slotId = null;
        [SerializeField] private WeaponDataView _view = default;
        private WeaponDataContext _context = null;
        /// <summary>
        /// One context is created lazily and reused for every sheet, so the view receives the same
        /// object with updated fields.
        /// </summary>
        private WeaponDataContext Context => _context ?? (_context = new WeaponDataContext());

        protected override void SetUp(CharacterSheet sheet)
        {
            var data = GetData(sheet);
            // No sheet, a negative party index or no saved data for the slot all clear the view.
            if (data == null)
            {
                _view.SetInstance(null);
                return;
            }
            var context = Context;
            context.owner = sheet;
            context.weaponData = data;
            // The saved weapon id is resolved through the weapons table to find the weapon sheet.
            context.sheet = _weaponsTable.GetWeapon(data?.id).Sheet;
            _view.SetInstance(context);
        }

        private PartySaveData.WeaponData GetData(CharacterSheet sheet)
        {
            int index = sheet.IsNotNull() ? _playerParty.GetCharacterIndex(sheet) : -1;
            if (index < 0)
            {
                return null;
            }
            var data = _playerParty.GetWeaponData(index, _slotId);
            return data;
        }

        /// <summary>
        /// Yields the empty string first, then each slot id from the constraints; it yields only
        /// the empty string when no constraints are set.
        /// </summary>
        private IEnumerable<string> GetSlots()
        {
            yield return string.Empty;
            if (_slots.IsNull())
            {
                yield break;
            }
            for (int i = 0; i < _slots.SlotsCount; i++)
            {
                yield return _slots.SlotId(i);
            }
        }
    }
}
