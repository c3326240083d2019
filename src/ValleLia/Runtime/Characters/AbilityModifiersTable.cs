/*
 * Maps abilities to the Modifiers they grant, matching entries by the ability's UniqueId rather
 * than by reference, so both lookups find the first entry with that id.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// The characteristic modifiers that each ability gives its owner.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityModifiersTable", menuName = "ValleLia/Characters/AbilityModifiersTable")]
    public class AbilityModifiersTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public Ability ability;
            public Modifiers modifiers = new Modifiers();
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetValue(Ability ability, out Modifiers modifiers)
        {
            modifiers = null;
            // A null ability fails before the search, and modifiers stays null.
            return ability != null && TryGetValue(ability.UniqueId, ref modifiers);
        }

        public bool TryGetValue(string abilityId, ref Modifiers modifiers)
        {
            Entry entry = _entries.Find(e => e.ability != null && e.ability.UniqueId == abilityId);
            if (entry == null)
            {
                // modifiers is left as the caller passed it, since it is a ref parameter.
                return false;
            }

            // Hands back the entry's own instance, not a copy, so changing it changes the table's
            // entry.
            modifiers = entry.modifiers;
            return true;
        }
    }
}
