/*
 * Shows the rarity level of a chain's first mod, which the dependency table reports for the
 * chain's weapon system.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using Rentetor.ValleLia.WeaponMods;
	using UnityEngine;
		
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextRarityView")]
	public class ModChainContextRarityView : ModChainContextUiElement
	{
		[SerializeField] private IntTarget _rarityLevel;
		[SerializeField] private WeaponModDependencyChainsTable _dependency;
		
		protected override void SetUp(ModChainContext instance)
		{
			// Without a table, the displayed level stays as it was.
			if (_dependency.IsNull()) { return; }
			// A null chain passes a null system and a null mod to GetLevel.
			Weapons.WeaponSystem system = instance?.System;
			WeaponModSheet mod = instance?.Mods.SafeGetWithDefault(0)?.Mod;
			int rarity = _dependency.GetLevel(system, mod);
			_rarityLevel.SafeSetValueIfChange(rarity);
		}
	}
}
