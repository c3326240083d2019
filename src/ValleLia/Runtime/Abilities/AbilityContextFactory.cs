using Rentetor.ValleLia.Abilities.Descriptions;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>Makes the pooled context of an ability as a view shows it on its own: available, with its description and kind.</summary>
    [CreateAssetMenu(fileName = "AbilityContextFactory", menuName = "ValleLia/Abilities/AbilityContextFactory")]
    public class AbilityContextFactory : RentetorScriptableObject
    {
        [SerializeField] private AbilityDescriptionsTable _descriptionsTable;

        public AbilityContext Pool(Ability ability)
        {
            AbilityContext context = AbilityContext.Get();
            context.ability = ability;
            context.available = true;
            if (_descriptionsTable != null)
            {
                _descriptionsTable.TryGetDescription(ability, out context.description);
                context.type = _descriptionsTable.GetTypeDescription(ability);
            }
            context.CallUpdateCallback();
            return context;
        }
    }
}
