/*
 * Fills the medal preview for the selected unit: the purse's medal count, a level range from the
 * current level to the next, and the abilities the next level unlocks. GetRun clears the pooled
 * ability views and reads the character's level from the party save. It asks the character's
 * ability tree for the level + 1 abilities, placing them in a pooled list, and FillAbilities turns
 * each one into an AbilityContext on a new pooled view. With no selected unit, both level values
 * are set to 0 and no abilities are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

using UnityObject = UnityEngine.Object;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class SetupMedalPreviewTransition : TransitionView
    {
        [SerializeField]
        private PartySaveData _playerParty;

        [SerializeField]
        private Purse _purse;

        [SerializeField]
        private CharacterReference _selectedUnit;

        [SerializeField]
        private AbilityDescriptionsTable _descriptionsTable;

        [SerializeField]
        private CharacterAbilityTreesTable _abilityTreesTable;

        [SerializeField]
        private AbilityDependencyChainsTable _abilityDependencies;

        [SerializeField]
        private IntTarget _from;

        [SerializeField]
        private IntTarget _to;

        [SerializeField]
        private AbilityItemViewPooler _pooler;

        [SerializeField]
        private IntTarget _medalsCount;

        protected override IEnumerator GetRun()
        {
            _medalsCount.SafeSetValue(_purse.Medals);

            // Views are freed before the early exit, so a missing selection leaves the preview
            // list empty.
            _pooler.FreeAll();

            CharacterSheet selectedCharacter = _selectedUnit.Object;

            if (selectedCharacter == null)
            {
                _from.SetValue(0);
                _to.SetValue(0);

                yield break;
            }
            
            int characterIndex = _playerParty.GetCharacterIndex(selectedCharacter);
            
            int level = _playerParty.GetLevel(characterIndex);
            _from.SetValue(level);
            _to.SetValue(level + 1);

            AbilityTree abilityTree = _abilityTreesTable.GetAbilityTree(selectedCharacter);

            using PoolableList<Ability> nextAbilityPool = PoolableList<Ability>.Pool();
            // The pooled list is disposed at the end of GetRun, after FillAbilities has used it.
            List<Ability> nextAbilities = nextAbilityPool.List;

            abilityTree.FillAbilities(level + 1, nextAbilities);

            FillAbilities(nextAbilities, characterIndex);
        }

        private void FillAbilities(List<Ability> abilities, int characterIndex)
        {
            foreach (Ability nextAbility in abilities)
            {
                Ability ability = nextAbility;
                Ability requirement = null;
                EChainType chainType = default;

                // For an ability in a dependency chain, the chain is walked in order, and the
                // first ability the character does not own is shown in its place, with the last
                // owned one as its requirement. Example: for chain A, B, C with A owned, B is
                // shown and requires A. With none owned, A is shown with no requirement. With all
                // owned, the original ability is shown and requires C.
                if (_abilityDependencies.TryGetDependencyChain(nextAbility, out DependencyChain dependencyChain))
                {
                    chainType = dependencyChain.ChainType;

                    foreach (Ability possibleAbility in dependencyChain.Abilities)
                    {
                        bool hadAbility = _playerParty.HasAbility(characterIndex, possibleAbility);

                        if (!hadAbility)
                        {
                            ability = possibleAbility;

                            break;
                        }

                        requirement = possibleAbility;
                    }
                }
                
                _descriptionsTable.TryGetDescription(ability, out var description);

                AbilityType type = _descriptionsTable.GetTypeDescription(ability);

                AbilityContext context = new AbilityContext
                {
                    ability = ability,
                    available = true,
                    requirement = requirement,
                    description = description,
                    chainType = chainType,
                    type = type
                };

                // Each ability takes a new view from the pooler; views go back to the pool only
                // through FreeAll at the start of the next run.
                _pooler.Get().SetInstance(context);
            }
        }

        /// <summary>
        /// Concrete pooler type for AbilityUI views, held in the serialized _pooler field.
        /// </summary>
        [Serializable]
        private class AbilityItemViewPooler : BehaviourPooler<AbilityUI>
        {
            private AbilityItemViewPooler(int count) : base(count)
            {
            }
        }
    }
}
