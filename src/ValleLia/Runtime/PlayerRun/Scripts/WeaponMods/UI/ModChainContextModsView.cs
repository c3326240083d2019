/*
 * Copies a chain's mod contexts into the list controller. A null or empty chain clears the
 * overridden items.
 */
using System.Collections.Generic;
using Rentetor.Tools;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
		
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextModsView")]
	public class ModChainContextModsView : ModChainContextUiElement
	{
		[SerializeField] private WeaponModContextListController _mods;
		protected override void SetUp(ModChainContext instance)
		{
			IReadOnlyList<WeaponModContext> mods = instance?.Mods;
			if (mods.IsNullOrEmpty())
			{
				_mods.ClearOverrideItems();
				return;
			}
			
			// The pooled copy is released when the using block ends.
			using (mods.Pool(out List<WeaponModContext> overrideItems))
			{
				_mods.OverrideItems(overrideItems);
			}
		}
	}
}
