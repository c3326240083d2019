using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// Chains of abilities where each one can only be learned once the one before it is.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityDependencyChainsTable", menuName = "ValleLia/Abilities/AbilityDependencyChainsTable")]
    public class AbilityDependencyChainsTable : RentetorScriptableObject
    {
        [Serializable]
        public class Chain
        {
            public List<Ability> abilities = new List<Ability>();
        }

        [SerializeField] private List<Chain> _chains = new List<Chain>();

        public bool CanLearn(Ability ability, List<Ability> learned)
        {
            foreach (Chain chain in _chains)
            {
                int index = chain.abilities.IndexOf(ability);
                if (index > 0 && !learned.Contains(chain.abilities[index - 1]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
