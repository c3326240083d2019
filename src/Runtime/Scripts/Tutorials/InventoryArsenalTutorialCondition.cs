/*
 * Decides whether the condition is met: the inventory holds a weapon, a party member has every
 * weapon slot filled, or an equipped weapon shares its weapon system with a weapon offered by an
 * arsenal reward. Compute checks these in that order and stops at the first true. The last check
 * first collects the distinct systems of all equipped weapons into a pooled list. It then tests
 * each reward sheet's system against that list.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "InventoryArsenalTutorialCondition.tutoCondition.asset", menuName = "MetalSlug/Tutorials/InventoryArsenalTutorialCondition")]
    internal class InventoryArsenalTutorialCondition : TutorialCondition
    {
        [SerializeField]
        private WeaponSlotsConstraints _weaponConstraints;
        [SerializeField]
        private PartySaveData _partySave;
        [SerializeField]
        private Inventory _inventory;
        [SerializeField]
        private ArsenalWeaponRewardList _arsenalRewards;
        [SerializeField]
        private WeaponsTable _weaponsTable;

        protected override bool Compute()
        {
            // The cheapest check runs first; the slot scans below only run when the inventory
            // holds no weapon.
            if (_inventory.WeaponsCount > 0)
                return true;
            if (HasAnyCharacterWithFullInventory())
                return true;
            if (AlreadyHasWeaponSystem())
                return true;

            return false;
        }

        private bool HasAnyCharacterWithFullInventory()
        {
            int characterCount = _partySave.Count;
            int weaponSlotCount = _weaponConstraints.SlotsCount;
            // With no characters the method returns false.
            if (characterCount > 0)
                for (int characterIndex = 0; characterIndex < characterCount; characterIndex++)
                {
                    // A character counts as full only when none of its slots has a null or empty
                    // weapon id. For example, two filled slots and one empty slot leave
                    // hasEmptySlot true, so that character is skipped.
                    bool hasEmptySlot = false;
                    for (int slotIndex = 0; slotIndex < weaponSlotCount; slotIndex++)
                    {
                        string slot = _weaponConstraints.SlotId(slotIndex);
                        string weaponId = _partySave.GetWeaponId(characterIndex, slot);
                        hasEmptySlot = hasEmptySlot || weaponId.IsNullOrEmpty();
                    }
                    // The first full character ends the scan with true.
                    if (!hasEmptySlot)
                        return true;
                }
            return false;
        }

        private bool AlreadyHasWeaponSystem()
        {
            // The list is borrowed from a pool and returned when the using block exits, including
            // on the early return inside the loop.
            using (Tools.PoolableList<WeaponSystem>.Pool(out List<WeaponSystem> systems))
            {
                FillOwnedWeaponSystem(systems);
                foreach (ArsenalWeaponReward reward in _arsenalRewards.GetValue)
                {
                    WeaponSheet weapon = reward.Sheet;
                    // Rewards without a sheet are skipped; a match is by weapon system, not by the
                    // exact weapon.
                    if (weapon.IsNotNull() && systems.Contains(weapon.System))
                        return true;
                }
                return false;
            }
        }
        private void FillOwnedWeaponSystem(List<WeaponSystem> systems)
        {
            int characterCount = _partySave.Count;
            int weaponSlotCount = _weaponConstraints.SlotsCount;
            if (characterCount > 0)
                for (int characterIndex = 0; characterIndex < characterCount; characterIndex++)
                {
                    for (int slotIndex = 0; slotIndex < weaponSlotCount; slotIndex++)
                    {
                        string slot = _weaponConstraints.SlotId(slotIndex);
                        string weaponId = _partySave.GetWeaponId(characterIndex, slot);
                        if (weaponId.IsNullOrEmpty() == false)
                        {
                            // The id is resolved through the weapons table and null sheets are
                            // ignored. AddNotNullNoDuplicate keeps each system once, even when
                            // several equipped weapons share it.
                            WeaponSheet weapon = _weaponsTable.GetWeapon(weaponId).Sheet;
                            if (weapon.IsNotNull())
                                systems.AddNotNullNoDuplicate(weapon.System);
                        }
                    }
                }
        }
    }
}
