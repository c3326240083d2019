/*
 * Works out whether the player can afford something in the barracks or the armory, for
 * notification badges. In the barracks, it checks each available character for a buyable ability
 * or starting kit. In the armory, it checks rerolls and weapon mod chains. Every check compares a
 * price against the macro data's current credits, counting a price equal to the credits as
 * affordable. Each query recomputes from the current data; no result is stored between calls.
 */
#region Usings

using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Rerolls;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using UnityEngine;
using Values;

#endregion

namespace Rentetor.ValleLia.PlayerRun.UI
{
	internal class ComputeBuyNotifications : RentetorScriptableObject
	{
		[SerializeField] private MacroData _macro;
		[SerializeField] private ArmoryPriceTable _armoryPrice;
		[SerializeField] private CharacterList _availableCharacters;
		[SerializeField] private CharacterStartingConfigurationsTable _startingConfigurationsTable;
		[SerializeField] private WeaponSystemList _availableSystems;
		[SerializeField] private RerollList _rerolls;
		[SerializeField] private CharacterAbilityPoolsTable _abilityPoolsTable;
		[SerializeField] private AbilityDependencyChainsTable _abilityDependencies;
		[SerializeField] private AbilityUnlockConditionsTable _abilityUnlockTable;
		[SerializeField] private FillWeaponModChains _weaponModChains;
		[SerializeField] private BoolValue _isDemo;
		[SerializeField] private WeaponModDependencyChainsTable _dependencyChains;
		[SerializeField] private AbilityAoeOverrideTable _aoeTable;
		[SerializeField] private WeaponModAbilityTable _abilityTable;

		public void Compute()
		{
			Barracks(out bool prestige, out bool ability, out bool package);
			Armory(out bool rerolls, out bool mods);
		}

		/// <summary>
		/// Each flag is ORed over all available characters, so one character with a buyable ability
		/// sets ability for the whole barracks.
		/// </summary>
		public bool Barracks(out bool prestige, out bool ability, out bool package)
		{
			prestige = false;
			ability = false;
			package = false;

			foreach (CharacterSheet unit in _availableCharacters.GetValue)
			{
				prestige |= CanBuyPrestige(unit);
				ability |= CanBuyAbility(unit);
				package |= CanBuyPackage(unit);
			}

			return prestige | ability | package;
		}

		/// <summary>
		/// Counts kinds of purchase, not items: two characters with buyable abilities plus one with
		/// a buyable kit give 2.
		/// </summary>
		public int BarracksNotifications()
		{
			Barracks(out bool prestige, out bool ability, out bool package);
			return ToInt(prestige) + ToInt(ability) + ToInt(package);
		}

		/// <summary>
		/// The same three checks as Barracks, for one character.
		/// </summary>
		public bool UnitsNotifications(CharacterSheet unit, out bool prestige, out bool ability, out bool package)
		{
			prestige = CanBuyPrestige(unit);
			ability = CanBuyAbility(unit);
			package = CanBuyPackage(unit);
			return prestige | ability | package;
		}

		public bool Armory(out bool rerolls, out bool mods)
		{
			rerolls = Rerolls();
			mods = Mods();
			return rerolls | mods;
		}

		/// <summary>
		/// Gives 0 to 2, one for affordable rerolls and one for affordable mods.
		/// </summary>
		public int ArmoryNotifications()
		{
			Armory(out bool rerolls, out bool mods);
			return ToInt(rerolls) + ToInt(mods);
		}

		public bool SystemNotification(WeaponSystem system)
		{
			// A system missing from the available list never notifies. When no list asset is
			// assigned, every system is checked.
			if (_availableSystems.IsNotNull() && !_availableSystems.Contains(system))
			{
				return false;
			}

			using (_weaponModChains.PoolChains(system, out List<ModChainContext> availableChains))
			{
				bool notification = false;
				int credits = _macro.Credits;
				foreach (ModChainContext modChain in availableChains)
				{
					// A chain notifies only if it is still locked, not blocked in the demo, and
					// affordable. With 100 credits, a locked chain priced 100 qualifies.
					if (modChain.Unlocked || IsDemoLocked(modChain) || modChain.Price > credits)
					{
						continue;
					}

					notification = true;
					break;
				}

				// The pooled chain contexts are freed and the list cleared before it goes back to
				// the pool.
				availableChains.FreeAndClear();
				return notification;
			}
		}

		/// <summary>
		/// Outside the demo nothing is locked. In the demo, a chain whose first mod has an ability
		/// with an area-of-effect override stays open. Otherwise level 1 chains are open, level 2
		/// chains are open once unlocked, and deeper levels are locked.
		/// </summary>
		public bool IsDemoLocked(ModChainContext modChain)
		{
			if (_isDemo.SafeGetValue() == false)
			{
				return false;
			}

			WeaponModSheet sheet = modChain?.Mods.SafeGetWithDefault(0)?.Mod;
			using (_abilityTable.PoolAbilities(sheet, modChain?.System, out List<Ability> abilities))
			{
				foreach (Ability ability in abilities)
				{
					if (_aoeTable.TryGetAoe(ability, out _))
					{
						return false;
					}
				}
			}

			WeaponSystem weaponSystem = modChain?.System;
			// The level is looked up from the chain's system and first mod.
			int level = _dependencyChains.GetLevel(weaponSystem, sheet);
			if (level <= 1)
			{
				return false;
			}

			if (level == 2 && modChain.Unlocked)
			{
				return false;
			}

			return true;
		}

		private bool CanBuyPrestige(CharacterSheet unit)
		{
			return false;
		}

		private bool CanBuyAbility(CharacterSheet unit)
		{
			using (_abilityPoolsTable.PoolAbilities(unit, out List<Ability> abilities))
			{
				// Higher levels of an ability chain are removed, so only entry-level abilities are
				// checked, and then the starting configuration adds its own abilities.
				_abilityDependencies.RemoveUpperLevels(abilities);
				_startingConfigurationsTable.FillAbilities(unit, abilities);

				string uniqueId = unit.UniqueId;
				int credits = _macro.Credits;
				foreach (Ability ability in abilities)
				{
					if (_macro.GetIsUnlockedCharacterAbility(uniqueId, ability.UniqueId))
					{
						continue;
					}

					// An ability counts only if its unlock price has no extra condition and costs
					// no more than the current credits.
					if (_abilityUnlockTable.TryGetValue(ability, out CharacterMacroPrice abilityPrice) &&
						abilityPrice.Condition.IsNull() && abilityPrice.Credit <= credits)
					{
						return true;
					}
				}

				return false;
			}
		}

		private bool CanBuyPackage(CharacterSheet unit)
		{
			if (_startingConfigurationsTable.TryGetStartingConfiguration(unit, out CharacterStartingConfiguration config) ==
				false)
			{
				return false;
			}

			string uniqueId = unit.UniqueId;
			int credits = _macro.Credits;
			for (int index = 0; index < config.kits.Count; index++)
			{
				// Each kit is mapped to its index in the macro data. It counts only if it is still
				// locked and has a price with no condition that the credits cover.
				if (_macro.TryGetStartingKitIndex(unit, config.kits[index], out int kitIndex) &&
					_macro.GetIsStartingKitUnlocked(uniqueId, kitIndex) == false &&
					_macro.TryGetStartingKitPrice(uniqueId, kitIndex, out CharacterMacroPrice kitprice) &&
					kitprice.Condition.IsNull() && kitprice.Credit <= credits)
				{
					return true;
				}
			}

			return false;
		}

		private int ToInt(bool b)
		{
			return b ? 1 : 0;
		}

		private bool Rerolls()
		{
			foreach (Reroll reroll in _rerolls.GetValue)
			{
				// Uses the next price for each reroll, so rerolls already bought at their last
				// step are skipped when no price is returned.
				if (_macro.TryGetNextRerollPrice(reroll, out int price) && _macro.Credits >= price)
				{
					return true;
				}
			}

			return false;
		}

		private bool Mods()
		{
			// Stops at the first weapon system with an affordable mod chain.
			using (_weaponModChains.PoolSystems(out List<WeaponSystem> availableSystems))
			{
				foreach (WeaponSystem availableSystem in availableSystems)
				{
					if (SystemNotification(availableSystem))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
