using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// Abilities that a level up can offer, each with its weight and the level it needs.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityPool", menuName = "ValleLia/Abilities/AbilityPool")]
    public class AbilityPool : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public Ability ability;
            public int weight = 1;
            public int level = 1;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public string UniqueId => name;
        public List<Entry> Entries => _entries;

        public bool Contains(Ability ability) => _entries.Exists(e => e.ability == ability);
    }
}
