using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>The abilities (a mod's...) that change the area of effect of their owner's attacks, and to what.</summary>
    [CreateAssetMenu(fileName = "AbilityAoeOverrideTable", menuName = "ValleLia/Abilities/AbilityAoeOverrideTable")]
    public class AbilityAoeOverrideTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public Ability ability;
            public AoEPatron aoe;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetAoe(Ability ability, out AoEPatron aoe)
        {
            aoe = ability == null ? null : _entries.Find(e => e.ability == ability)?.aoe;
            return aoe != null;
        }
    }
}
