/*
 * Looks up the characteristic modifiers set for an ability paired with a weapon system. The
 * Ability overload turns the ability into its UniqueId and passes it to the string overload.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Weapons
{
    /// <summary>
    /// The characteristic modifiers that an ability gives to weapons of a system.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityWeaponModifiersTable", menuName = "ValleLia/TacticMap/AbilityWeaponModifiersTable")]
    public class AbilityWeaponModifiersTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public Ability ability;
            public WeaponSystem system;
            public Modifiers modifiers = new Modifiers();
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetValue(Ability ability, WeaponSystem system, out Modifiers modifiers)
        {
            modifiers = null;
            // A null ability returns false and leaves modifiers null.
            return ability != null && TryGetValue(ability.UniqueId, system, ref modifiers);
        }

        /// <summary>
        /// The result is taken by ref: when no entry matches, the caller's value is left untouched.
        /// </summary>
        public bool TryGetValue(string abilityId, WeaponSystem system, ref Modifiers modifiers)
        {
            // The first match wins, and entries with no ability are skipped.
            Entry entry = _entries.Find(e => e.ability != null && e.ability.UniqueId == abilityId && e.system == system);
            if (entry == null)
            {
                return false;
            }

            // This is the table's own instance, so changing it changes the asset's data.
            modifiers = entry.modifiers;
            return true;
        }
    }
}
