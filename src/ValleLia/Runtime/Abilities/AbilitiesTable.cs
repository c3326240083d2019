using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// All the abilities, found by id. A load completes at once (the assets are in the table).
    /// </summary>
    [CreateAssetMenu(fileName = "AbilitiesTable", menuName = "ValleLia/Abilities/AbilitiesTable")]
    public class AbilitiesTable : RentetorScriptableObject
    {
        public class AsyncLoadAbility : CustomYieldInstruction
        {
            public Ability Ability { get; }
            public override bool keepWaiting => false;

            public AsyncLoadAbility(Ability ability)
            {
                Ability = ability;
            }
        }

        [SerializeField] private List<Ability> _abilities = new List<Ability>();

        public AsyncLoadAbility GetAbility(string uniqueId) => new AsyncLoadAbility(GetAbilityImmediate(uniqueId));

        public Ability GetAbilityImmediate(string uniqueId) => _abilities.Find(a => a != null && a.UniqueId == uniqueId);
    }
}
