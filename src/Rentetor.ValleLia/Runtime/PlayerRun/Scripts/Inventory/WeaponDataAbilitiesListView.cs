/*
 * Builds the ability list shown for a weapon. SetUp gathers the weapon's abilities: those from its
 * sheet, plus those its mods grant through the mod computer. It wraps each ability in a pooled
 * AbilityContext filled from the descriptions table and hands the list to the list controller. The
 * contexts stay in this view until the next SetUp frees them.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataAbilitiesListView : WeaponDataUiElement
    {
        [SerializeField] AbilityDescriptionsTable _descriptionsTable;
        [SerializeField] WeaponModComputer _weaponModComputer;
        [SerializeField] AbilityListUIController _listController;
        
        /// <summary>
        /// Reused across SetUp calls; the property creates it on first access.
        /// </summary>
        private List<AbilityContext> _contexts;
        private List<AbilityContext> Contexts => _contexts ??= new List<AbilityContext>();

        protected override void SetUp(WeaponDataContext instance)
        {
            var contexts = Contexts;
            // Detaching the controller before FreeAndClear keeps it from holding contexts that are
            // being returned to the pool.
            _listController.OverrideItems(null);
            contexts.FreeAndClear();

            if(instance == null)
                return;
            
            using var pool = PoolableList<Ability>.Pool(out var abilities);
            instance.FillAbilities(_weaponModComputer, abilities);

            foreach (var ability in abilities)
            {
                var context = GetContext(ability);
                contexts.Add(context);
            }
            _listController.OverrideItems(contexts);
        }

        AbilityContext GetContext(Ability ability)
        {
            // The return value is ignored, so on a miss the context gets whatever the out
            // parameter holds.
            _descriptionsTable.TryGetDescription(ability, out var description);
            var type = _descriptionsTable.GetTypeDescription(ability);
            var context = AbilityContext.Get();
            
            context.available = true;
            context.requirement = default;
            context.chainType = default;
            context.ability = ability;
            context.description = description;
            context.type = type;
            // Listeners are notified only after every field has been assigned.
            context.CallUpdateCallback();
            
            return context;
        }
    }
}
