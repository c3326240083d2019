/*
 * Shows an upgrade reward as two ability UIs: the upgraded ability taken from the choice context,
 * and the ability it requires. The requirement's context is built here from the dependency-chain
 * and description tables. This view owns that context and frees it before building the next one.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Medal/MedalRewardChoiceUpgradeView")]
    public class MedalRewardChoiceUpgradeView : MedalRewardChoiceUiElement
    {
        [SerializeField] private AbilityDependencyChainsTable _abilityDependencies;
        [SerializeField] private AbilityDescriptionsTable _descriptionsTable;
        [SerializeField] private AbilityUI _requirement;
        [SerializeField] private AbilityUI _upgraded;
        
        /// <summary>
        /// Context created by GetContext for the requirement UI and freed on the next SetUp; it is
        /// null when there is no requirement.
        /// </summary>
        private AbilityContext _requirementContext;
        
        protected override void SetUp(MedalRewardChoiceContext context)
        {
            AbilityContext abilityContext = context?.Ability;
            _upgraded.Safe()?.SetInstance(abilityContext);
            // Freed before being replaced, so each SetUp releases the context that the previous
            // call built.
            _requirementContext?.Free();
            _requirementContext = GetContext(abilityContext?.requirement);
            _requirement.Safe()?.SetInstance(_requirementContext);
        }

        private AbilityContext GetContext(Ability ability)
        {
            if (ability.IsNull())
            {
                return null;
            }
            
            // The requirement's own requirement and chain type come from the dependency table.
            _abilityDependencies.TryGetRequirement(ability, out Ability requirement, out EChainType chainType);
            // A missing description leaves the default value.
            Description<Ability> description = _descriptionsTable.TryGetDescription(ability, out var outDesc)? outDesc : default;
            AbilityType type = _descriptionsTable.GetTypeDescription(ability);
            AbilityContext result = AbilityContext.Get();
            result.ability = ability;
            // Marked available before the fields are filled in.
            result.available = true;
            result.requirement = requirement;
            result.description = description;
            result.chainType = chainType;
            result.type = type;
            // Notifies listeners after every field is set.
            result.CallUpdateCallback();
            return result;
        }
    }
}
