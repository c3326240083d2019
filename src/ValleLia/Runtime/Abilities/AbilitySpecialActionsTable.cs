/*
 * Maps abilities to the special actions they give, and back, by a linear search over a serialized
 * list of pairs. Both lookups return the first matching entry, so a later duplicate is never seen.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// The special action (strategic asset) that each ability gives.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilitySpecialActionsTable", menuName = "ValleLia/Abilities/AbilitySpecialActionsTable")]
    public class AbilitySpecialActionsTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public Ability ability;
            public SpecialActionProxy specialAction;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetValue(Ability ability, out SpecialActionProxy specialAction)
        {
            // No matching entry, or a match with no action set, yields null and so false.
            specialAction = _entries.Find(e => e.ability == ability)?.specialAction;
            return specialAction != null;
        }

        /// <summary>The first ability that gives <paramref name="specialAction"/>.</summary>
        public bool TryGetFirstKey(SpecialActionProxy specialAction, out Ability ability)
        {
            // When several abilities give the same action, only the earliest in the list is
            // returned.
            ability = _entries.Find(e => e.specialAction == specialAction)?.ability;
            return ability != null;
        }
    }
}
