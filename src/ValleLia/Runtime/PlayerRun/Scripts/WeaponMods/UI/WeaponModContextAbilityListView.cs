/*
 * Lists the abilities a mod grants. The computer fills the abilities for the mod and its weapon's
 * system, and each one is wrapped in a pooled AbilityContext that goes to the list controller. The
 * view keeps these contexts and frees them at the start of the next SetUp.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;

	[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextAbilityListView")]
	internal class WeaponModContextAbilityListView : WeaponModContextUiElement
	{
		[SerializeField] private AbilityDescriptionsTable _descriptionsTable;
		[SerializeField] private WeaponModComputer _computer;
		[SerializeField] private AbilityListUIController _listController;
		
		private List<AbilityContext> _contexts;
		
		private List<AbilityContext> Contexts => _contexts ?? (_contexts = new List<AbilityContext>());

		protected override void SetUp(WeaponModContext instance)
		{
			WeaponModSheet data = instance?.Mod;

			List<AbilityContext> contexts = Contexts;
			// The controller is emptied before the previous contexts are freed back to their pool.
			_listController.OverrideItems(null);
			contexts.FreeAndClear();
			
			if (data == null)
			{
				return;
			}
			
			using (PoolableList<Ability>.Pool(out List<Ability> abilities))
			{
				// A null weapon passes a null system to the computer.
				_computer.FillAbilities(data, instance.Weapon?.System, abilities);
				foreach (Ability key in abilities)
				{
					AbilityContext context = GetContext(key);
					contexts.Add(context);
				}
				
				_listController.OverrideItems(contexts);
			}
		}

		/// <summary>
		/// Each context is marked available, with no requirement and the attack chain type. The
		/// update callback fires only after every field is set.
		/// </summary>
		private AbilityContext GetContext(Ability ability)
		{
			AbilityType type = _descriptionsTable.GetTypeDescription(ability);
			AbilityContext context = AbilityContext.Get();
			context.available = true;
			context.requirement = null;
			context.chainType = EChainType.Attack;
			context.ability = ability;
			context.type = type;
			context.CallUpdateCallback();
			return context;
		}
	}
}
