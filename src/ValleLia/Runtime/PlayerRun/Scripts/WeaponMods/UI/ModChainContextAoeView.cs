/*
 * Shows the area-of-effect pattern for the first mod of a chain. It gets that mod's abilities from
 * the ability table and passes the first one with an entry in the override table to the view. It
 * sets _hasAoe to whether such a pattern was found.
 */
using System.Collections.Generic;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using Rentetor.ValleLia.Abilities;
	using UnityEngine;
	
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextAoeView")]
	public class ModChainContextAoeView : ModChainContextUiElement
	{
		[SerializeField] private AbilityAoeOverrideTable _aoeTable;
		[SerializeField] private WeaponModAbilityTable _abilityTable;
		[SerializeField] private AoEPatronView _aoeView;
		[SerializeField] private BoolTarget _hasAoe;
		
		protected override void SetUp(ModChainContext instance)
		{
			// Without a view, nothing is updated, including _hasAoe.
			if (_aoeView.IsNull()) { return; }
			AoEPatron aoeOverride = GetPatron(instance);
			_aoeView.Setup(aoeOverride);
			_hasAoe.SafeSetValueIfChange(aoeOverride.IsNotNull());
		}
		
		/// <summary>
		/// Returns null when either table is missing, the chain is null or empty, or its first
		/// entry has no mod. Only Mods[0] is read, and the first matching ability wins.
		/// </summary>
		private AoEPatron GetPatron(ModChainContext instance)
		{
			AoEPatron patron = default;
			if (_abilityTable.IsNull() || _aoeTable.IsNull() || instance == null || instance.Mods.IsNullOrEmpty() ||
			    instance.Mods[0] == null || instance.Mods[0].Mod.IsNull())
			{
				return null;
			}

			WeaponModSheet mod = instance.Mods[0].Mod;
			// The pooled ability list is released when the using block ends, including on the
			// early return.
			using (_abilityTable.PoolAbilities(mod, instance.System, out List<Ability> abilities))
			{
				foreach (Ability ability in abilities)
				{
					if (_aoeTable.TryGetAoe(ability, out patron))
					{
						return patron;
					}
				}

				return null;
			}
		}
	}
}
