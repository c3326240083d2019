/*
 * Builds a pooled weapon data context for the weapon an outpost entry offers, as if the currently
 * selected character owned it, and hands that context to a weapon data view. Starting ammo comes
 * from the party's characteristic lookup with the modifiers factory, while magazines stay zero and
 * no slot is assigned. The context is rebuilt when the entry changes or the selected character
 * changes, and the previous context and its weapon data are returned to their pools first.
 */
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryWeaponDataView : OutpostEntryUiElement
    {
        [SerializeField]
        private PartySaveData _playerParty;
        [SerializeField]
        private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;
        [SerializeField]
        private Characteristic _startingAmmo;
        [SerializeField]
        private CharacterReference _selectedCharacter;
        [SerializeField]
        private WeaponDataView _dataView;

        private WeaponDataContext _current;

        private Action _onUnitChangedAction;

        /// <summary>
        /// Cached so listening and unlistening on the character reference pass the same delegate
        /// instance.
        /// </summary>
        private Action OnUnitChangedAction => _onUnitChangedAction ?? (_onUnitChangedAction = OnUnitChanged);

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _selectedCharacter.Listen(this, OnUnitChangedAction, toggle);
        }

        protected override void SetUp(OutpostEntry entry)
        {
            // The view is cleared before the old context is freed, so it does not keep pooled
            // objects that have gone back to the pool.
            _dataView.SetInstance(null);

            if (_current != null)
            {
                // The weapon data is freed and detached before the context itself is freed, so the
                // pooled context goes back without a reference to it.
                _current.weaponData.Free();
                _current.weaponData = null;
                StaticPooler.Free(_current);
                _current = null;
            }

            // An entry without a weapon leaves the view empty and no context allocated.
            if (entry == null || entry.Weapon == null)
            {
                return;
            }

            var sheet = entry.Weapon;
            var owner = _selectedCharacter.Object;

            _current = StaticPooler<WeaponDataContext>.Get();
            _current.sheet = sheet;
            _current.owner = owner;

            var weapon = StaticPooler<PartySaveData.WeaponData>.Get();
            // Runs after sheet and owner are set on the context, so the ammo value depends on the
            // selected character.
            int ammo = _playerParty.GetWeaponCharacteristicValue(_current, _startingAmmo, _characteristicWeaponModifiersFactory);

            weapon.SetSheet(_current.sheet);
            weapon.ammo = ammo;
            weapon.magazines = 0;
            weapon.slotId = string.Empty;
            _current.weaponData = weapon;

            _dataView.SetInstance(_current);
        }

        private void OnUnitChanged()
        {
            // Calls SetUp directly with the current entry, so a character change rebuilds the
            // context.
            SetUp(Current);
        }
    }
}
