/*
 * Makes a weapon entry selectable as the destination slot for the referenced arsenal weapon
 * reward. SetUp first decides whether arsenal mode applies, which needs a context and a reward
 * with a weapon sheet. It then marks the entry selected when the shared slot reference holds this
 * element's own slot entry for the same slot id. It attaches the click handler only when the owner
 * can use the weapon and the slot accepts its system. A click stores the element's reusable
 * ArsenalSlotEntry in the shared slot reference or clears it, and every change to reward,
 * recipient or slot reruns SetUp.
 */
using System;
using Rentetor.Extensions;
using Rentetor.Extensions.StringExt;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ArsenalRewardWeaponSlotSelectorElement : WeaponDataUiElement
    {
        [SerializeField]
        private PartySaveData _playerParty;
        [SerializeField]
        private LButton _button;
        [SerializeField]
        private ArsenalWeaponRewardReference _reward;
        [SerializeField]
        private ArsenalCharacterEntryReference _recipient;
        [SerializeField]
        private ArsenalSlotEntryReference _slot;
        [SerializeField]
        private BoolTarget _isArsenalMode;
        [SerializeField]
        private BoolTarget _isSelected;
        [SerializeField]
        private BoolTarget _canSelect;
        [SerializeField]
        private WeaponSlotsConstraints _slotConstraints;
        [SerializeField]
        private WeaponMasteryTable _weaponMasteryTable;
        [SerializeField]
        private AbilitiesTable _abilitiesTable;
        #region Runtime values
        private System.Action _onChangeCallback;
        private System.Action _onSlotChangeCallback;
        private System.Action _onClickCallback;
        /// <summary>
        /// Each callback is created once, so the same delegate instance is passed when listening
        /// and when stopping.
        /// </summary>
        private System.Action OnChangeCallback => _onChangeCallback ??= new System.Action(() =>
            {
                OnChange();
            });
        private System.Action OnSlotChangeCallback => _onSlotChangeCallback ??= new System.Action(() =>
            {
                OnSlotChange();
            });
        private System.Action OnClickCallback => _onClickCallback ??= new System.Action(() =>
            {
                OnClick();
            });
        private ArsenalSlotEntry _slotEntry = null;
        private bool _controlButton = false;
        #endregion
        #region Registering
        /// <inheritdoc/>
        protected override void SetUp(WeaponDataContext instance)
        {
            // Without arsenal mode the click handler is detached and both selection flags are
            // cleared, so a stale highlight cannot remain.
            if (TrySkip(instance))
            {
                RegisterButton(false);
                _isSelected.SafeSetValue(false);
                _canSelect.SafeSetValue(false);
                return;
            }
            string weaponSlot = instance.weaponData?.slotId;
            ArsenalSlotEntry selected = _slot.SafeGetObject();
            string selectedSlot = selected?.slotId;
            _isSelected.SafeSetValue(selected != null && weaponSlot == selectedSlot && selected == _slotEntry); // the place picked (no inventory place has a slot id)
            RegisterButton(IsValid(instance));
        }
        private bool TrySkip(WeaponDataContext instance)
        {
            bool skip = GetSkip(instance);
            _isArsenalMode.SafeSetValue(!skip);
            return skip;
        }
        private bool GetSkip(WeaponDataContext instance)
        {
            if (instance == null)
            {
                return true;
            }
            ArsenalWeaponReward reward = _reward.SafeGetObject();
            if (reward == null)
            {
                return true;
            }
            if (reward.Sheet == null)
            {
                return true;
            }
            return false;
        }
        private void RegisterButton(bool toggle)
        {
            _canSelect.SafeSetValue(toggle);
            // _controlButton records whether the click handler is attached; returning early here
            // keeps repeated SetUp calls from adding it twice or removing it when it was never
            // added.
            if (_controlButton == toggle)
            {
                return;
            }
            _controlButton = toggle;
            _button.Listen(OnClickCallback, toggle);
        }
        private bool IsValid(WeaponDataContext instance)
        {
            ArsenalWeaponReward reward = _reward.SafeGetObject();
            string weaponSlot = instance.weaponData?.slotId;
            // The error text is discarded; only the boolean decides whether the entry can be
            // clicked.
            bool result = IsValidSlot(instance.owner, reward.Sheet, weaponSlot, out string _);
            return result;
        }
        /// <inheritdoc/>
        protected override void AdditionnalRegister(bool toggle)
        {
            _reward.Listen(this, OnChangeCallback, toggle);
            _recipient.Listen(this, OnChangeCallback, toggle);
            _slot.Listen(this, OnSlotChangeCallback, toggle);
            if (!toggle)
            {
                return;
            }
            // Running OnChange on registration syncs the flags and the button to the current
            // reward and slot right away, instead of waiting for the first change.
            OnChange();
        }
        private void OnChange()
        {
            SetUp(Current);
        }
        private void OnSlotChange()
        {
            SetUp(Current);
        }
        private ArsenalSlotEntry GetSlotEntry(CharacterSheet owner, string slotId)
        {
            if (_slotEntry == null)
            {
                // The entry is created once and then updated in place, so the instance stays the
                // same and the identity checks in SetUp and OnClick can recognise this element's
                // own selection.
                return _slotEntry = new ArsenalSlotEntry(owner, slotId);
            }
            _slotEntry.owner = owner;
            _slotEntry.slotId = slotId;
            return _slotEntry;
        }
        private void OnClick()
        {
            WeaponDataContext instance = Current;
            // The checks are repeated at click time because the reward or the slot may have
            // changed since the handler was attached.
            if (TrySkip(instance))
            {
                return;
            }
            if (!IsValid(instance))
            {
                return;
            }
            string weaponSlot = instance.weaponData?.slotId;
            // Clicking the element that is already selected turns the selection off instead of
            // selecting it again.
            if (_slot.Object != null)
            {
                if (_slot.Object.slotId == weaponSlot && _slot.Object == _slotEntry) // the place picked again (no inventory place has a slot id)
                {
                    _slot.SafeSetObject(null);
                    return;
                }
            }
            CharacterSheet owner = instance.owner;
            var entry = GetSlotEntry(owner, weaponSlot);
            _slot.SafeSetObject(entry);
            
        }
        private bool IsValidSlot(CharacterSheet owner, WeaponSheet weapon, string slotId, out string error)
        {
            error = string.Empty;
            // A missing owner or an empty slot id, as for inventory places, is accepted without
            // checking mastery or constraints.
            if (owner.IsNull()
                || slotId.IsNullOrEmpty())
            {
                return true;
            }
            // The pooled list is disposed when the method returns, so the abilities gathered for
            // the owner only live for this check.
            using var bucket = PoolableList<Ability>.Pool();
            _playerParty.FillAbilities(owner, _abilitiesTable, bucket.List);
            bool unlocked = _weaponMasteryTable.CanUse(weapon, owner, bucket.List);
            if (!unlocked)
            {
                error = error.AppendLine(owner.DisplayName + " cannot use " + weapon.System.DisplayName + "s");
            }
            // Both checks run even when the first fails, so the error text can list both reasons;
            // the slot is valid only if both pass.
            bool valid = _slotConstraints.IsValidSlot(weapon.System, slotId);
            if (!valid)
            {
                error = error.AppendLine($"{weapon.System} cannot use {slotId} slot");
            }
            return unlocked && valid;
        }

        #endregion
    }
}
