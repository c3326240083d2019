/*
 * Holds the ordered weapon slots and tests whether a weapon system fits a slot found by its id. A
 * slot with an empty system list accepts any non-null system. FillValidSlots appends, in slot
 * order, the ids that accept a given system.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// The weapon slots every character has, in order, and the weapon systems each slot takes (none listed: any).
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponSlotsConstraints", menuName = "ValleLia/Characters/WeaponSlotsConstraints")]
    public class WeaponSlotsConstraints : RentetorScriptableObject
    {
        [Serializable]
        public class Slot
        {
            public string slotId;
            public List<WeaponSystem> systems = new List<WeaponSystem>();
        }

        [SerializeField] private List<Slot> _slots = new List<Slot>();

        public int SlotsCount => _slots.Count;

        public string SlotId(int index) => _slots[index].slotId;

        public bool IsValidSlot(WeaponSystem system, string slotId)
        {
            // Find returns the first slot with the id, so a duplicated id is always judged by the
            // first slot's rules.
            Slot slot = _slots.Find(s => s.slotId == slotId);
            return slot != null && system != null && (slot.systems.Count == 0 || slot.systems.Contains(system));
        }

        public void FillValidSlots(WeaponSystem system, List<string> slotIds)
        {
            foreach (Slot slot in _slots)
            {
                if (IsValidSlot(system, slot.slotId))
                {
                    // Ids are appended without clearing the list first.
                    slotIds.Add(slot.slotId);
                }
            }
        }
    }
}
