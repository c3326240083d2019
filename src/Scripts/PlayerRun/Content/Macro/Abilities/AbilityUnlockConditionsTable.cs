/*
 * Maps abilities to macro prices and looks up the dialog condition each price carries, from
 * ability to condition and back. Conditions that are set but not yet valid can be collected,
 * labelled with their ability's name.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Tables.Generic;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(
        fileName = "AbilityUnlockConditionsTabletable.asset",
        menuName = "MetalSlug/Macro/Abilities/AbilityUnlockConditionsTable")]
    internal class AbilityUnlockConditionsTable : IdValueTable<Ability, CharacterMacroPrice>
    {
        [SerializeField] private AbilityDependencyChainsTable _dependencyChains = default;

        internal bool TryGetValue(Ability ability, out SavableDialogCondition condition)
        {
            // Null when the ability has no entry or its price has no condition, so both cases
            // return false.
            condition = TryGetValue(ability, out CharacterMacroPrice price)
                ? price.Condition
                : null;
            return condition.IsNotNull();
        }

        internal bool TryGetKey(SavableDialogCondition condition, out Ability ability)
        {
            // Scans in table order and returns the first entry whose condition matches; later
            // duplicates are never reached.
            foreach (var pair in this)
            {
                if (pair.Value.Condition == condition)
                {
                    ability = pair.Key;
                    return true;
                }
            }

            ability = null;
            return false;
        }

        internal void FillLocked(Dictionary<SavableDialogCondition, string> achievements)
        {
            foreach (var pair in this)
            {
                if (!pair.Value.Condition.IsNotNull())
                {
                    continue;
                }

                if (!pair.Value.Condition.IsValid)
                {
                    // Writes by key, so a condition shared by several abilities keeps the label of
                    // the last one visited.
                    achievements[pair.Value.Condition] = "Ability " + pair.Key.DisplayName;
                }
            }
        }
    }
}
