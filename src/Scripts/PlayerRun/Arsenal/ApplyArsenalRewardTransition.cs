/*
 * Carries a chosen weapon reward to its destination when the transition runs: into the targeted
 * character slot, or into the inventory when no character slot is chosen. A weapon already in that
 * slot is popped and moved to the first free inventory entry. UI elements are found through the
 * two element tables and animated as proxies sliding toward their target, while update locks on
 * the character, inventory and party stay held until the run ends. The shared reward, recipient
 * and slot references are cleared once the move is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    internal class ApplyArsenalRewardTransition : TransitionView
    {
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private Characteristic _maxAmmo;
        [SerializeField] private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;

        [SerializeField] private Inventory _inventory;

        [SerializeField] private ArsenalWeaponRewardReference _reward;
        [SerializeField] private ArsenalCharacterEntryReference _recipient;
        [SerializeField] private ArsenalSlotEntryReference _slot;

        [SerializeField] private FloatValueRef _transitionDuration;
        [SerializeField] private CurveValueRef _transitionCurve;
        [SerializeField] private RectTransformValueRef _transitionRoot;
        [SerializeField] private ArsenalWeaponRewardElementTable _rewardElementTable;
        [SerializeField] private WeaponDataElementTable _slotElementTable;

        protected override IEnumerator GetRun()
        {
            var reward = _reward.SafeGetObject();
            var weaponSheet = reward.Sheet;
            // A reward without a weapon sheet only reloads the party's weapons, then clears the
            // references.
            if (weaponSheet == null)
            {
                ApplyAmmo();
                ClearReferences();
                yield break;
            }

            var slotEntry = _slot.SafeGetObject();
            var character = slotEntry?.owner;
            var rewardElement = GetElement(reward);

            // These locks last until the coroutine ends, so they cover every data change below.
            using var __ = character.LockUpdate();
            using var ___ = _inventory.LockUpdate();
            using var ____ = _playerParty.LockUpdate();

            // Collects the animation routines started below so they can be awaited together; the
            // pooled list is returned when the run ends.
            using var tempPool = PoolableList<WaitForRentetorCoroutine>.Pool(out var coroutines);

            // With no character slot targeted, the weapon goes to the inventory and its proxy
            // moves to the first empty inventory element.
            if (character == null)
            {
                var inventoryElement = GetFirstEmptyInventoryElement();

                _inventory.AddWeapon(_reward.Object.Sheet);
                yield return AnimSlot(rewardElement, inventoryElement);
                ClearReferences();

                yield break;
            }

            var slotId = slotEntry.slotId;
            var partyIndex = _playerParty.GetCharacterIndex(character);
            var weaponData = _playerParty.GetWeaponData(partyIndex, slotId);
            // A slot counts as occupied only when its data exists and carries a non-empty weapon
            // id.
            var hasWeapon = weaponData != null && weaponData.id.IsNotNullOrEmpty();

            var slotElement = GetElement(slotEntry);
            var slotContext = slotElement.GetContext();

            CoroutineHelper.StartAndAddRoutine(AnimSlot(rewardElement, slotElement), coroutines);

            // The current weapon is popped before the new one is placed, its proxy animates toward
            // the inventory, and the slot context takes the data returned by PopWeapon.
            if (hasWeapon)
            {
                var inventoryElement = GetFirstEmptyInventoryElement();

                CoroutineHelper.StartAndAddRoutine(AnimSlot(slotElement, inventoryElement), coroutines);
                weaponData = _playerParty.PopWeapon(character, slotId, out var otherData);
                slotContext.weaponData = otherData;
                _inventory.AddWeapon(weaponData);
            }

            _playerParty.ReplaceWeapon(character, weaponSheet, slotId);
            // Starting ammo is set after the weapon is placed, from the max-ammo characteristic
            // and its weapon modifiers.
            _playerParty.InitWeaponStartingAmmo(character, weaponSheet, slotId, _maxAmmo,
                _characteristicWeaponModifiersFactory);

            // The slot shows no sheet while the proxies move; its sheet is restored only after
            // every routine has finished, then the backup is disposed.
            using (var slotData = PopDataFromSlot(slotContext))
            {
                yield return CoroutineHelper.WaitForRoutines(coroutines);
                PushDataToSlot(slotContext, slotData);
            }

            character.CallUpdateCallback();

            ClearReferences();
        }


        private void ApplyAmmo()
        {
            _playerParty.ReloadWeapons(1);
        }

        private void ClearReferences()
        {
            _reward.SafeSetObject(null);
            _recipient.SafeSetObject(null);
            _slot.SafeSetObject(null);
        }

        private IEnumerator AnimSlot(ArsenalWeaponRewardElement reward, WeaponDataElement slot)
        {
            // Returns no routine when either element is missing.
            if (reward.IsNull() || slot.IsNull())
                return null;

            var proxy = reward.GetProxy(_transitionRoot.SafeGetOrDefault());
            var rewardTransform = proxy.transform;
            return rewardTransform.LerpPosition(_transitionDuration, slot.Position, _transitionCurve);
        }

        private IEnumerator AnimSlot(WeaponDataElement weapon, WeaponDataElement slot)
        {
            if (weapon.IsNull() || slot.IsNull())
                return null;

            var proxy = weapon.GetProxy(_transitionRoot.SafeGetOrDefault());
            var rewardTransform = proxy.transform;
            return rewardTransform.LerpPosition(_transitionDuration, slot.Position, _transitionCurve);
        }

        private ArsenalWeaponRewardElement GetElement(ArsenalWeaponReward reward)
        {
            return _rewardElementTable[reward].Safe();
        }

        private WeaponDataElement GetElement(WeaponDataContext weaponSlot)
        {
            return _slotElementTable[weaponSlot].Safe();
        }

        /// <summary>
        /// Finds the element whose context has the same owner and whose weapon data has the same
        /// slot id; null when none matches.
        /// </summary>
        private WeaponDataElement GetElement(ArsenalSlotEntry weaponSlot)
        {
            if (weaponSlot == null)
                return null;

            var character = weaponSlot.owner.Safe();
            var slot = weaponSlot.slotId;

            foreach (var pair in _slotElementTable)
            {
                var context = pair.Key;

                if (context.owner != character)
                    continue;

                if (context.weaponData?.slotId != slot)
                    continue;

                return pair.Value.Safe();
            }

            return null;
        }

        /// <summary>
        /// Scans inventory contexts (no owner), preferring empty ones and then the lowest inventory
        /// index; a context is empty with no weapon data or no sheet. Example: indices 0 full, 2
        /// empty, 1 empty in that order pick 0, then 2 because emptiness changed, then 1 because it
        /// is lower, so 1 wins. With no empty entry, the lowest-index full one is returned.
        /// </summary>
        private WeaponDataElement GetFirstEmptyInventoryElement()
        {
            var minInventoryIndex = int.MaxValue;
            var isEmpty = false;
            WeaponDataElement element = null;

            foreach (var pair in _slotElementTable)
            {
                var context = pair.Key;

                if (context.owner != null)
                    continue;

                var currentIsEmpty = context.weaponData == null || context.sheet.IsNull();

                if (isEmpty && !currentIsEmpty)
                {
                    continue;
                }

                var inventoryIndex = context.inventoryIndex;

                if (isEmpty != currentIsEmpty || inventoryIndex < minInventoryIndex)
                {
                    isEmpty = currentIsEmpty;
                    minInventoryIndex = inventoryIndex;
                    element = pair.Value;
                }
            }

            return element.Safe();
        }

        /// <summary>
        /// Clears the slot's sheet and notifies, returning the pooled backup that PushDataToSlot
        /// later restores from.
        /// </summary>
        private WeaponDataContext PopDataFromSlot(WeaponDataContext from)
        {
            var backup = from.Pool();
            from.sheet = null;
            from.CallUpdateCallback();

            return backup;
        }

        private void PushDataToSlot(WeaponDataContext to, WeaponDataContext backup)
        {
            // Restoring is refused when the backup belongs to another owner.
            if (backup.owner != to.owner)
            {
                Debug.LogError("Inventory Swap can't restore weapon data because the owner has change.", this);
                return;
            }

            to.sheet = backup.sheet;
            to.CallUpdateCallback();
        }
    }
}
