/*
 * Splits a character's abilities into two UI lists: special actions and everything else. The
 * abilities come from the party save data, or, when save data is off, from the pool table trimmed
 * by dependency chains and completed by the starting configuration. Each ability is skipped if it
 * is in the hidden table. Otherwise it is wrapped in an AbilityContext with its description, type
 * description and chain type, then routed by whether the special actions table has an entry for
 * it. All three working lists are pooled and go back to their pools when the using blocks exit,
 * right after the wrappers receive their items.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterSheetAbilitiesView : CharacterSheetUiElement
    {
        [Header("Data source")]
        [SerializeField] private bool _useSaveData = true;
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private CharacterAbilityPoolsTable _poolsTable = default;
        [SerializeField] private CharacterStartingConfigurationsTable _startingConfigurationsTable = default;
        [SerializeField] private AbilitiesTable _abilitiesTable = default;
        [SerializeField] private AbilitySpecialActionsTable _specialActionTable = default;
        [SerializeField] private AbilityDescriptionsTable _descriptionsTable = default;
        [SerializeField] private AbilityDependencyChainsTable _abilityDependencies = default;
        [SerializeField] private AbilityTable _hiddenAbilities = default;

        [Header("View")]
        [SerializeField] private AbilityListControllerWrapper _specialAction;
        [SerializeField] private AbilityListControllerWrapper _otherAbilities;

        protected override void SetUp(CharacterSheet sheet)
        {
            // A null sheet empties both lists, so abilities from a previous character do not stay
            // visible.
            if (sheet.IsNull())
            {
                _specialAction.ClearItems();
                _otherAbilities.ClearItems();
                return;
            }
            // The pooled lists live only for this block and are released as soon as SetItems has
            // run.
            using (PoolAbilities(sheet, out List<Ability> abilities))
            using (PoolableList<AbilityContext>.Pool(out List<AbilityContext> specialActions))
            using (PoolableList<AbilityContext>.Pool(out List<AbilityContext> otherAbilities))
            {
                foreach (var ability in abilities)
                {
                    AddItemToLists(ability, specialActions, otherAbilities);
                }
                _specialAction.SetItems(specialActions);
                _otherAbilities.SetItems(otherAbilities);
            }
        }

        private PoolableList<Ability> PoolAbilities(CharacterSheet sheet, out List<Ability> abilities)
        {
            if (_useSaveData)
            {
                return _playerParty.PoolAbilities(_abilitiesTable, sheet, out abilities);
            }
            // Order matters: upper chain levels are removed before the starting configuration adds
            // its abilities, so abilities added by FillAbilities are not trimmed by
            // RemoveUpperLevels.
            var pool = _poolsTable.PoolAbilities(sheet, out abilities);
            _abilityDependencies.RemoveUpperLevels(abilities);
            _startingConfigurationsTable.FillAbilities(sheet, abilities);
            return pool;
        }

        private void AddItemToLists(Ability ability, List<AbilityContext> specialActions, List<AbilityContext> otherAbilities)
        {
            // The hidden table is optional; when it is unassigned nothing is filtered out.
            if (_hiddenAbilities.IsNotNull() && _hiddenAbilities.Contains(ability))
            {
                return;
            }
            var context = GetAbilityContext(ability);
            // Only the presence of an entry decides the list; the proxy value itself is not used.
            if (_specialActionTable.TryGetValue(ability, out SpecialActionProxy action))
            {
                specialActions.Add(context);
            }
            else
            {
                otherAbilities.Add(context);
            }
        }

        private AbilityContext GetAbilityContext(Ability ability)
        {
            var outputed = ability;
            // Abilities with no dependency chain are shown as Single.
            var type = EChainType.Single;
            if (_abilityDependencies.TryGetDependencyChain(ability, out DependencyChain dependency))
            {
                type = dependency.ChainType;
            }
            // The result of TryGetDescription is ignored, so the context gets whatever the out
            // value holds when no description exists.
            _descriptionsTable.TryGetDescription(outputed, out Description<Ability> description);
            var abilityType = _descriptionsTable.GetTypeDescription(outputed);
            // Every entry is marked available with no requirement; these lists apply no locking.
            return new AbilityContext
            {
                ability = outputed,
                available = true,
                requirement = null,
                description = description,
                chainType = type,
                type = abilityType,
            };
        }
    }
}
