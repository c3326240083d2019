using System.Collections.Generic;
using Rentetor.ValleLia.PlayerRun;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// Chains of abilities where each grade can only be learned once the one before it is, and is offered in its place.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityDependencyChainsTable", menuName = "ValleLia/Abilities/AbilityDependencyChainsTable")]
    public class AbilityDependencyChainsTable : RentetorScriptableObject
    {
        [SerializeField] private List<DependencyChain> _chains = new List<DependencyChain>();

        public bool CanLearn(Ability ability, List<Ability> learned)
        {
            foreach (DependencyChain chain in _chains)
            {
                int index = chain.Abilities.IndexOf(ability);
                if (index > 0 && !learned.Contains(chain.Abilities[index - 1]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Removes the abilities that are a chain's upper grade (not its first).</summary>
        public void RemoveUpperLevels(List<Ability> abilities)
        {
            abilities.RemoveAll(a => TryGetDependencyChain(a, out DependencyChain chain) && chain.Abilities.IndexOf(a) > 0);
        }

        /// <summary>The first chain that holds the ability.</summary>
        public bool TryGetDependencyChain(Ability ability, out DependencyChain chain)
        {
            chain = ability == null ? null : _chains.Find(c => c.Abilities.Contains(ability));
            return chain != null;
        }

        /// <summary>
        /// What a character with <paramref name="learned"/> is offered for <paramref name="ability"/>: the grade after the highest
        /// one it learned of the ability's chain (that grade is the requirement), or the ability itself (with the grade before it as
        /// requirement) when it learned none; the ability itself, with no requirement, when it is in no chain or its chain is learned.
        /// </summary>
        public Ability GetOffer(Ability ability, List<Ability> learned, out EChainType chainType, out Ability requirement)
        {
            requirement = null;
            chainType = EChainType.Single;
            if (!TryGetDependencyChain(ability, out DependencyChain chain))
            {
                return ability;
            }

            chainType = chain.ChainType;
            List<Ability> grades = chain.Abilities;
            int highest = grades.FindLastIndex(learned.Contains);
            if (highest < 0)
            {
                TryGetRequirement(ability, out requirement, out chainType);
                return ability;
            }

            if (highest + 1 >= grades.Count)
            {
                return ability;
            }

            requirement = grades[highest];
            return grades[highest + 1];
        }

        /// <summary>The grade before <paramref name="ability"/> in its chain; false when it is the first or in no chain.</summary>
        public bool TryGetRequirement(Ability ability, out Ability requirement, out EChainType chainType)
        {
            requirement = null;
            chainType = EChainType.Single;
            if (!TryGetDependencyChain(ability, out DependencyChain chain))
            {
                return false;
            }

            chainType = chain.ChainType;
            int index = chain.Abilities.IndexOf(ability);
            requirement = index > 0 ? chain.Abilities[index - 1] : null;
            return requirement != null;
        }

        /// <summary>The ability's grade in its chain (1 for the first); 0 when it is in no chain.</summary>
        public int GetLevel(Ability ability)
        {
            return TryGetDependencyChain(ability, out DependencyChain chain) ? chain.Abilities.IndexOf(ability) + 1 : 0;
        }
    }
}
