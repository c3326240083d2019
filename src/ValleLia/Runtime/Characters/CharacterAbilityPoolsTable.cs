/*
 * Maps character sheets to their AbilityPools, and can flatten a character's pools into a pooled
 * list of the abilities they hold.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Abilities;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// Maps each character to the ability pools its level ups draw from.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterAbilityPoolsTable", menuName = "ValleLia/Characters/CharacterAbilityPoolsTable")]
    public class CharacterAbilityPoolsTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public CharacterSheet character;
            public AbilityPools pools = new AbilityPools();
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        /// <summary>A pooled list of the abilities of all the character's pools.</summary>
        public PoolableList<Ability> PoolAbilities(CharacterSheet sheet, out List<Ability> abilities)
        {
            // The list is taken from the pool even when the character has no entry, so the caller
            // always gets a handle to dispose, with an empty list in that case.
            PoolableList<Ability> pool = PoolableList<Ability>.Pool(out List<Ability> found);
            if (TryGetAbilityPools(sheet, out AbilityPools pools))
            {
                // Walks every pool and every entry in it; the list receives each entry's ability.
                pools.Pools.ForEach(p => p.Entries.ForEach(e => found.AddNotNullNoDuplicate(e.ability)));
            }
            abilities = found;
            return pool;
        }

        public bool TryGetAbilityPools(CharacterSheet sheet, out AbilityPools pools)
        {
            // A null sheet reports no pools without searching; otherwise the first entry for the
            // sheet is used, and an entry whose pools field is null also reports false.
            pools = sheet == null ? null : _entries.Find(e => e.character == sheet)?.pools;
            return pools != null;
        }
    }
}
