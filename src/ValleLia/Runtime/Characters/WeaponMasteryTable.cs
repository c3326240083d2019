/*
 * Decides whether a character may use a weapon system. The system is allowed when the character's
 * own entry lists it, or when an ability the character holds has an entry that lists it. A system
 * listed by every character entry counts as common, and FillCommonWeapons gathers those systems
 * without duplicates.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// The weapon systems each character masters from the start, and those that abilities teach.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponMasteryTable", menuName = "ValleLia/Characters/WeaponMasteryTable")]
    public class WeaponMasteryTable : RentetorScriptableObject
    {
        [Serializable]
        public class CharacterEntry
        {
            public CharacterSheet character;
            public List<WeaponSystem> systems = new List<WeaponSystem>();
        }

        [Serializable]
        public class AbilityEntry
        {
            public Ability ability;
            public List<WeaponSystem> systems = new List<WeaponSystem>();
        }

        [SerializeField] private List<CharacterEntry> _characters = new List<CharacterEntry>();
        [SerializeField] private List<AbilityEntry> _abilities = new List<AbilityEntry>();

        /// <summary>True for a system every character masters from the start.</summary>
        public bool IsCommonWeapon(WeaponSystem system) => _characters.Count > 0 && _characters.TrueForAll(e => e.systems.Contains(system));

        /// <summary>Adds the systems every character masters from the start.</summary>
        public void FillCommonWeapons(List<WeaponSystem> systems)
        {
            // Every entry's systems are tested against all entries, and an empty table adds
            // nothing because IsCommonWeapon needs at least one entry.
            foreach (CharacterEntry entry in _characters)
                foreach (WeaponSystem system in entry.systems)
                    if (IsCommonWeapon(system) && !systems.Contains(system)) systems.Add(system);
        }

        public bool CanUse(WeaponSheet weapon, CharacterSheet character, List<Ability> abilities)
        {
            // A null weapon maps to a null system, which the other overload rejects.
            return CanUse(weapon == null ? null : weapon.System, character, abilities);
        }

        public bool CanUse(WeaponSystem system, CharacterSheet character, List<Ability> abilities)
        {
            if (system == null || character == null)
            {
                return false;
            }

            if (_characters.Exists(e => e.character == character && e.systems.Contains(system)))
            {
                return true;
            }

            // This is reached only without direct mastery, and a null abilities list means no
            // taught systems. Example: a rifle missing from the character's entry is still usable
            // if one held ability's entry lists its system.
            return abilities != null && _abilities.Exists(e => abilities.Contains(e.ability) && e.systems.Contains(system));
        }
    }
}
