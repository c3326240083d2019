using System;
using System.Collections.Generic;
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

        public bool TryGetAbilityPools(CharacterSheet sheet, out AbilityPools pools)
        {
            pools = sheet == null ? null : _entries.Find(e => e.character == sheet)?.pools;
            return pools != null;
        }
    }
}
