/*
 * Decides whether a dialog should fire because player characters' attacks hit the current boss
 * enough this turn, measured by damage or by attack count. Compute finds the boss and resets
 * per-turn memory when the flow's turn counter changes. PoolAttackDatas then gathers each eligible
 * attacker's latest recorded attacks and filters them. GetValue scores each attacker, and Compute
 * sums the scores, checks the entry's threshold and rolls its probability. Attacks seen in a call
 * are merged into PreviousAttacks only when the condition does not fire, and the entry triggers at
 * most once per turn.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = nameof(BossDamageDialogCondition), menuName = "MetalSlug/PlayerRun/Narration/Conditions/" + nameof(BossDamageDialogCondition))]
	internal class BossDamageDialogCondition : SavableDialogCondition, ICharacterOwner
	{
		/// <summary>
		/// SingleAttack drops attacks already seen in earlier calls this turn, while Turn counts
		/// every attack recorded for the turn.
		/// </summary>
		enum EConditionType : int
		{
			SingleAttack,
			Turn
		}
		enum EWeaponFilter : int
		{
			Specific,
			Any
		}
		/// <summary>
		/// Self reads damageSelf and rejects an attacker whose kept attacks include a synchronized
		/// one; IncludeSync accepts those attacks and reads damageTotal.
		/// </summary>
		enum EAttacker : int
		{
			Self,
			IncludeSync
		}
		enum EAttackType : int
		{
			Standard,
			SpecialAction,
			Any
		}
		enum ECharacterFilter : int
		{
			PlayerTeam,
			Specific
		}
		/// <summary>
		/// With AttacksCount each valid attack scores 1, and the per-attacker maximum keeps an
		/// attacker's contribution at 1 however many attacks it made.
		/// </summary>
		enum EValueType : int
		{
			DamageDone,
			AttacksCount
		}

		[SerializeField]
		private UnitsTrackedData _unitsData = null;

		[SerializeField]
		private TacticMapFlowManager _flow = null;

		[SerializeField]
		private List<BossSheet> _bossSheets = null;

		[Header("Players")]
		[SerializeField]
		private CharacterParty _playerParty = null;

		[Header("Condition")]
		[SerializeField]
		private SEntry _condition = null;

		private List<string> _distincTargets;
		private List<SEntry> _triggeredConditions;
		private int _turnCount;
		/// <summary>
		/// Attacks per character already considered in earlier calls this turn; the Temp dictionary
		/// collects the current call's attacks before they are merged in.
		/// </summary>
		private Dictionary<CharacterInstance, List<UnitAttackData>> _previousAttacks;
		private Dictionary<CharacterInstance, List<UnitAttackData>> _previousAttacksTemp;
		private BossInstance Boss;

		/// <summary>
		/// These private fields are not serialized, so they are created lazily on first access.
		/// </summary>
		private List<string> DistinctTargets => _distincTargets ?? (_distincTargets = new(10));
		private List<SEntry> TriggeredConditions => _triggeredConditions ?? (_triggeredConditions = new());
		private Dictionary<CharacterInstance, List<UnitAttackData>> PreviousAttacks => _previousAttacks ?? (_previousAttacks = new());
		private Dictionary<CharacterInstance, List<UnitAttackData>> PreviousAttacksTemp => _previousAttacksTemp ?? (_previousAttacksTemp = new());

		private CharacterSheet Owner { get; set; }

		protected override bool Compute()
		{
			// Boss is passed by ref and refreshed on each call; if no boss is found, no per-turn
			// reset happens.
			if (_flow.TacticMap.TryGetBossFromSheets(_bossSheets, ref Boss) == false)
				return false;

			Owner = null;
			DistinctTargets.Clear();
			PreviousAttacksTemp.Clear();
			// A new turn forgets seen attacks and earlier triggers, so the entry can fire again.
			if (_flow.Turns != _turnCount)
			{
				PreviousAttacks.Clear();
				_turnCount = _flow.Turns;

				TriggeredConditions.Clear();
			}

			using (PoolableList<CharacterInstance>.Pool(out List<CharacterInstance> instances))
			using (PoolAttackDatas(_condition, instances, out List<UnitAttackTurnData> attackDatas))
			{
				int count = 0;

				foreach (UnitAttackTurnData data in attackDatas)
				{
					count += GetValue(_condition, data);
				}

				// The probability is rolled only after the threshold and once-per-turn checks
				// pass. Example: value 8 with attackers scoring 5 and 4 gives 9 ≥ 8.
				if (count >= _condition.value && TriggeredConditions.Contains(_condition) == false && RandomHelper.Roll100(_condition.probability))
				{
					TriggeredConditions.Add(_condition);
					return true;
				}

			}

			// Reached only when the condition did not fire, so a firing call leaves its attacks
			// counted as unseen.
			PreviousAttacks.AddRange(PreviousAttacksTemp);
			return false;
		}

		public CharacterSheet GetOwner() => Owner;

		/// <summary>
		/// Returns the pooled list handle for the caller to dispose. A Specific filter whose sheet
		/// is unset or absent from the party returns an empty list.
		/// </summary>
		private PoolableList<UnitAttackTurnData> PoolAttackDatas(SEntry entry, List<CharacterInstance> instances, out List<UnitAttackTurnData> attackDatas)
		{
			var result = PoolableList<UnitAttackTurnData>.Pool(out attackDatas);
			Owner = null;
			switch (entry.attackerFilter)
			{
				case ECharacterFilter.PlayerTeam:
					instances.AddRangeNotNullNoDuplicate(_playerParty.Instances);
					break;
				case ECharacterFilter.Specific:
					if (entry.attackerSheet.IsNotNull() && _playerParty.Instances.TryGetUnitBySheet(entry.attackerSheet, out CharacterInstance instance))
					{
						instances.AddNotNullNoDuplicate(instance);
						Owner = instance.Sheet;
					}
					else
						return result;
					break;
			}

			// Shuffling makes the Owner a random qualifying attacker when the whole team is
			// checked.
			instances.Shuffle();
			foreach (CharacterInstance instance in instances)
			{

				using (PoolableList<UnitAttackData>.Pool(out List<UnitAttackData> lastAttacks))
				using (PoolableList<UnitAttackTurnData>.Pool(out List<UnitAttackTurnData> attacks))
				using (PoolableList<UnitAttackData>.Pool(out List<UnitAttackData> unitAttackDatas))
				{
					if (PreviousAttacks.ContainsKey(instance))
					{
						lastAttacks.AddRange(PreviousAttacks[instance]);
					}
					else
					{
						PreviousAttacks.Add(instance, new List<UnitAttackData>());
					}
					// Only the first turn entry that FillAttacks produces is read.
					_unitsData.FillAttacks(instance, true, attacks);
					unitAttackDatas.AddRange(attacks[0].attacks);

					if (entry.condition == EConditionType.SingleAttack)
					{
						unitAttackDatas.RemoveRange(lastAttacks);
					}

					// A first insert stores all of the turn's attacks; later inserts add only the
					// filtered ones.
					if (PreviousAttacksTemp.ContainsKey(instance))
						PreviousAttacksTemp[instance].AddRangeNotNullNoDuplicate(unitAttackDatas);
					else
						PreviousAttacksTemp.Add(instance, new List<UnitAttackData>(attacks[0].attacks));

					// An attacker with no remaining attacks, or with sync attacks under Self, is
					// skipped.
					if (CheckSync(entry, unitAttackDatas, out bool isSync) == false || unitAttackDatas.IsNullOrEmpty())
						continue;

					// Keeps the first non-sync attacker; for Specific the Owner was already set.
					if (isSync == false && Owner.IsNull())
						Owner = instance.Sheet;

					UnitAttackTurnData filtered = new UnitAttackTurnData { unit = attacks[0].unit, turn = attacks[0].turn };
					filtered.attacks.AddRange(unitAttackDatas);
					attackDatas.Add(filtered);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns false at the first synchronized attack unless IncludeSync is set; isSync reports
		/// whether any was seen.
		/// </summary>
		private bool CheckSync(SEntry entry, List<UnitAttackData> unitAttackDatas, out bool isSync)
		{
			isSync = false;
			foreach (UnitAttackData attackData in unitAttackDatas)
			{
				if (attackData.synchronization == false)
					continue;

				isSync = true;
				if (entry.attacker != EAttacker.IncludeSync)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Scores an attacker by its best single attack, not the sum. Callers pass only non-empty
		/// lists, so int.MinValue is never returned.
		/// </summary>
		private int GetValue(SEntry entry, UnitAttackTurnData data)
		{
			int max = int.MinValue;

			foreach (UnitAttackData attack in data.attacks)
			{
				int damage = GetValue(entry, attack);
				max = Mathf.Max(max, damage);
			}

			return max;
		}

		private int GetValue(SEntry entry, UnitAttackData data)
		{
			if (ValidAttack(entry, data, out SDamage damage) == false)
				return 0;

			bool self = entry.attacker == EAttacker.Self;

			switch (entry.valueType)
			{
				case EValueType.DamageDone:
					return self == false ? damage.damageTotal : damage.damageSelf;
				case EValueType.AttacksCount:
					return 1;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Each check runs only if the previous one passed, and damage is filled only by
		/// ContainsBoss.
		/// </summary>
		private bool ValidAttack(SEntry entry, UnitAttackData data, out SDamage damage)
		{
			damage = default;
			return IsValidWeapon(entry, data) && IsValidType(entry, data) && ContainsBoss(data, out damage);
		}

		private bool IsValidType(SEntry entry, UnitAttackData data)
		{
			switch (entry.attackType)
			{
				case EAttackType.SpecialAction:
					return data.specialAction;
				case EAttackType.Standard:
					return data.specialAction == false;
				case EAttackType.Any:
				default:
					return true;
			}
		}

		private bool IsValidWeapon(SEntry entry, UnitAttackData data)
		{
			switch (entry.weaponFilter)
			{
				case EWeaponFilter.Specific:
					foreach (WeaponSheet weaponSheet in entry.eligibleWeapons)
					{
						if (weaponSheet.UniqueId == data.weaponId)
							return true;
					}

					return false;
				case EWeaponFilter.Any:
				default:
					return true;
			}
		}

		/// <summary>
		/// Uses the first damage entry that targets the boss.
		/// </summary>
		private bool ContainsBoss(UnitAttackData data, out SDamage bossDamage)
		{
			foreach (SDamage damage in data.damages)
			{
				if (damage.target != Boss.UniqueId)
					continue;

				bossDamage = damage;
				return true;
			}

			bossDamage = default;
			return false;
		}

		[System.Serializable]
		private class SEntry
		{
			public ECharacterFilter attackerFilter;
			public CharacterSheet attackerSheet;
			public List<WeaponSheet> eligibleWeapons;
			public EConditionType condition;
			public EAttackType attackType;
			public EAttacker attacker;
			public EValueType valueType;

			/// <summary>
			/// probability is a percent for Roll100, and value is the threshold the summed score
			/// must reach.
			/// </summary>
			public int probability = 100;
			public EWeaponFilter weaponFilter = EWeaponFilter.Any;
			public int value = 8;
		}
	}
}
