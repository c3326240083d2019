/*
 * Drives the weapon reward screen. From the offered reward weapon, the recipient character entry
 * and the selected slot entry, it decides whether the validate button can be pressed and pushes
 * matching flags and weapon previews to the UI. Changing the reward or the recipient clears the
 * slot selection, changing the slot only revalidates, and every path ends in UpdateValidity. A
 * character slot is valid when the character can use the weapon with its party abilities and the
 * slot accepts the weapon's system. A slot whose owner is null needs only a weapon and a
 * character. Pressing validate requests the next state.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ArsenalRewardController : StateController
    {
        [SerializeField] private PartySaveData                      _playerParty            = default;
        [SerializeField] private WeaponsTable                       _weapons                = default;
        [SerializeField] private ArsenalWeaponRewardReference       _reward                 = default;
        [SerializeField] private ArsenalCharacterEntryReference     _recipient              = default;
        [SerializeField] private ArsenalSlotEntryReference          _slot                   = default;
        [SerializeField] private WeaponSlotsConstraints             _slotConstraints        = default;
        [SerializeField] private WeaponMasteryTable                 _weaponMasteryTable     = default;
        [SerializeField] private AbilitiesTable                     _abilitiesTable         = default;
        [SerializeField] private LButton                            _validateButton         = default;
        [SerializeField] private BoolTarget                         _slotCharacter          = default;
        [SerializeField] private BoolTarget                         _slotInventory          = default;
        [SerializeField] private BoolTarget                         _hasFormerToInventory   = default;
        [SerializeField] private BoolTarget                         _canUse                 = default;
        [SerializeField] private BoolTarget                         _isSlotValid            = default;
        [SerializeField] private CharacterSheetUI                   _selectedCharacter      = default;
        [SerializeField] private WeaponDataView                     _selectedRewardWeapon   = default;
        [SerializeField] private WeaponDataView                     _selectedSlotWeapon     = default;

        private Action _onRewardChangeCallback;
        private Action _onCharacterChangeCallback;
        private Action _onSlotChangeCallback;
        private WeaponDataContext _selectedRewardContext;
        private WeaponDataContext _selectedSlotContext;

        private Action OnRewardChangeCallback    => _onRewardChangeCallback    ??= () => OnRewardChange();
        private Action OnCharacterChangeCallback => _onCharacterChangeCallback ??= () => OnCharacterChange();
        private Action OnSlotChangeCallback      => _onSlotChangeCallback      ??= () => OnSlotChange();

        /// <summary>
        /// Lazily created contexts that are refilled on every validation and handed to the preview
        /// views.
        /// </summary>
        private WeaponDataContext SelectedRewardContext => _selectedRewardContext ??= new WeaponDataContext();
        private WeaponDataContext SelectedSlotContext   => _selectedSlotContext ??= new WeaponDataContext();

        protected override void Prepare()
        {
            base.Prepare();
            UpdateValidity();
            Register(true);
        }

        protected override void Activate() { }

        protected override void CleanUp() { }

        protected override void Deactivate()
        {
            // Disables the button so it cannot be pressed after the state deactivates.
            _validateButton.IsInteractable = false;
            Register(false);
        }

        protected override void AdditionalRegister(bool toggle)
        {
            base.AdditionalRegister(toggle);
            // Pressing validate requests the next state through the base class's
            // RequestNextStateAction.
            _validateButton.Listen(RequestNextStateAction, toggle);
        }

        private void Register(bool toggle)
        {
            _reward.Listen(this, OnRewardChangeCallback, toggle);
            _recipient.Listen(this, OnCharacterChangeCallback, toggle);
            _slot.Listen(this, OnSlotChangeCallback, toggle);
        }

        private void OnRewardChange()
        {
            // Listeners are dropped around the reset so that clearing the slot does not call
            // OnSlotChange and a second UpdateValidity.
            Register(false);
            _slot.SafeSetObject((ArsenalSlotEntry)null);
            Register(true);
            UpdateValidity();
        }

        private void OnCharacterChange() 
        {
            Register(false);
            _slot.SafeSetObject((ArsenalSlotEntry)null);
            Register(true);
            UpdateValidity();
        }

        private void OnSlotChange()
        {
            UpdateValidity();
        }

        private void UpdateValidity()
        {
            _validateButton.SafeSetInteractable(IsValid());
        }

        private bool IsValid()
        {
            ArsenalWeaponReward reward  = _reward.SafeGetObject();
            ArsenalCharacterEntry entry = _recipient.SafeGetObject();
            ArsenalSlotEntry slot       = _slot.SafeGetObject();
            string slotId               = slot?.slotId;
            // Both stay null when nothing is selected, and the helpers below treat null as "no
            // character" or "no slot".
            CharacterSheet character    = entry?.sheet.Safe();

            SetupContext(reward, character, SelectedRewardContext, out WeaponSheet newSheet);
            // True only when the character is in the party and already holds a known weapon in the
            // selected slot, which would be displaced.
            bool hasFormerToInventory = TrySetSlotWeapon(SelectedSlotContext, character, slotId, out WeaponSheet formerSheet);

            _selectedCharacter    .Safe()?.SetInstance(character);
            _selectedRewardWeapon .Safe()?.SetInstance(SelectedRewardContext);
            _selectedSlotWeapon   .Safe()?.SetInstance(SelectedSlotContext);

            bool hasNewWeapon       = newSheet.IsNotNull();
            bool hasCharacter       = character.IsNotNull();
            bool hasSlot            = slot != null;
            // A selected slot whose owner is null is treated as the inventory, and one with an
            // owner as a character slot.
            bool wasOnCharacter     = slot != null && slot.owner.IsNull();
            bool isSlotCharacter    = hasSlot && !wasOnCharacter;

            _hasFormerToInventory.SafeSetValue(hasFormerToInventory);
            _slotCharacter       .SafeSetValue(isSlotCharacter    );
            _slotInventory       .SafeSetValue(wasOnCharacter     );

            bool isValid = IsValid(character, newSheet, slotId, out bool canUse, out bool validSlot);

            // Example: weapon, character and an owned slot give the result of the usability and
            // slot check. A missing weapon or character gives false. A weapon and character with
            // an ownerless slot give true, and with no slot give false.
            if      ( hasNewWeapon &&  isSlotCharacter)
            {
                _canUse     .SafeSetValue(canUse     );
                _isSlotValid.SafeSetValue(validSlot  );
                return            isValid              ; // Can use AND valid slot
            }
            else if (!hasNewWeapon || !hasCharacter) 
            {  
                _canUse.SafeSetValue(canUse);
                _isSlotValid.SafeSetValue(validSlot);
                return  false;                            // No valid weapon or character. Cannot reward. Even to inventory
            }

            // Here a weapon and a character exist but no owned slot is selected. _isSlotValid is
            // set from hasCharacter, which is true at this point.
            _canUse.SafeSetValue(canUse);
            _isSlotValid.SafeSetValue(hasCharacter);

            if (wasOnCharacter) return true;              // New weapon AND existing character AND slot in inventory
            else
                return false;                             // No slot selected

        }

        private void SetupContext(ArsenalWeaponReward reward, CharacterSheet owner, WeaponDataContext context, out WeaponSheet sheet)
            => (context.owner, context.sheet, context.weaponData) = (owner, sheet = reward?.Sheet, null);

        private bool TrySetSlotWeapon(WeaponDataContext context, CharacterSheet owner, string slotId, out WeaponSheet sheet)
        {
            (context.owner, context.sheet, context.weaponData) = (owner, sheet = null, null);
            if (owner.IsNull()) return false;
            int index = _playerParty.GetCharacterIndex(owner);
            // A negative index means the character is not found in the saved party.
            if (index < 0)      return false;

            // weaponData is stored in the context even when its id turns out empty.
            string weaponId = (context.weaponData = _playerParty.GetWeaponData(index, slotId))?.id;
            if (weaponId.IsNullOrEmpty()) return false;

            // Returns false when the id does not resolve to a sheet in the weapons table.
            context.sheet = sheet = _weapons.GetWeaponImmediate(weaponId);
            return sheet.IsNotNull();
        }

        private bool IsValid(CharacterSheet owner, WeaponSheet weapon, string slotId, out bool canUse, out bool validSlot)
        {
            if (owner.IsNull() || weapon.IsNull())
            {
                canUse = false;
                validSlot = false;
                return false;
            }

            // The pooled list is disposed when the using block ends.
            using (PoolableList<Ability> abilities = PoolableList<Ability>.Pool())
            {
                _playerParty.FillAbilities(owner, _abilitiesTable, abilities.List);

                canUse      = _weaponMasteryTable.CanUse(weapon, owner, abilities.List);
                // A null or empty slot id is invalid without consulting the slot constraints.
                validSlot   = !slotId.IsNullOrEmpty() && _slotConstraints.IsValidSlot(weapon.System, slotId);

                return canUse && validSlot;
            }
        }
    }
}
