/*
 * Shows a mod's rarity level for a weapon system taken from the dependency table. It reruns SetUp
 * whenever the linked weapon system UI reports a change.
 */
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.ValleLia.WeaponMods;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using System;
	using UnityEngine;
	
		[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextRarityView")]
		internal class WeaponModContextRarityView : WeaponModContextUiElement
		{
			[SerializeField] private WeaponSystemUI _system;
			[SerializeField] private WeaponModDependencyChainsTable _dependancy;
			[SerializeField] private IntTarget _rarityLevel;
			
			private Action _onChangeCallback;
			private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

			protected override void AdditionnalRegister(bool register)
			{
				base.AdditionnalRegister(register);
				// Safe() skips registration when no system UI is assigned.
				_system.Safe()?.RegisterUpdateCallback(OnChangeCallback, register);
			}
			
			protected override void SetUp(WeaponModContext instance)
			{
				WeaponModSheet mod = instance?.Mod;
				// Without a mod the level shows 0.
				if (mod.IsNull())
				{
					_rarityLevel.SafeSetValue(0);
					return;
				}
				// The context's weapon system is used first, and the system UI's instance is the
				// fallback.
				WeaponSystem system = instance?.Weapon.Safe()?.System.Safe() ?? _system.Safe()?.GetInstance();
				int level = _dependancy.GetLevel(system, mod);
				_rarityLevel.SafeSetValue(level);
			}

			/// <summary>
			/// Refreshes with the currently shown context.
			/// </summary>
			private void OnChange()
			{
				SetUp(Current);
			}
		}
}
