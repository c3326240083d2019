/*
 * A dialog condition that passes when enough bonus actions recorded in the current turn match a
 * source filter and a target filter, every listed player is in the party, and a percentage roll
 * succeeds. Compute gets the count from GetCount, which runs each pooled bonus action through
 * Valid, and Valid in turn uses ValidTarget and ValidSource. With _oncePerTurn set, TurnCount and
 * TriggeredThisTurn remember the turn of the last success so that no second true comes in that
 * turn. GetOwner reports the first listed player.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = nameof(BonusActionsCondition), menuName = "MetalSlug/PlayerRun/Narration/Conditions/" + nameof(BonusActionsCondition))]
	internal class BonusActionsCondition : SavableDialogCondition, ICharacterOwner
	{
		enum ESource : int
		{
			Any,
			SpecialActions,
			Specific
		}
		enum ETarget : int
		{
			EntireTeam,
			RequestedUnits
		}

		[SerializeField]
		private CharacterParty _playerParty = null;

		[SerializeField]
		private List<CharacterSheet> _players = null;

		[SerializeField]
		private UnitsTrackedData _unitsData = null;

		[SerializeField]
		private TacticMapFlowManager _flow = null;

		[SerializeField]
		private AbilitiesTable _table = null;

		[SerializeField]
		private AbilitySpecialActionsTable _specialActionsTable = null;

		[SerializeField]
		private int _requiredBonuses;

		[SerializeField]
		private ESource _source = ESource.Any;


		[SerializeField]
		private List<Ability> _eligibleAbilities = null;

		[SerializeField]
		private ETarget _target = ETarget.EntireTeam;

		[SerializeField]
		private bool _oncePerTurn;

		[SerializeField]
		private int _probability = 100;

		private int TurnCount { get; set; }

		private bool TriggeredThisTurn { get; set; }

		private CharacterSheet Owner { get; set; }

		protected override bool Compute()
		{
			Owner = null;
			// The block applies only when all three hold: the turn is unchanged, a success already
			// happened in it, and _oncePerTurn is set. Any other call resets the flag for the
			// current turn.
			if (TurnCount == _flow.Turns && TriggeredThisTurn && _oncePerTurn)
				return false;
			TurnCount = _flow.Turns;
			TriggeredThisTurn = false;

			// Every listed sheet must be present in the party, and an empty list passes this
			// check.
			foreach (CharacterSheet player in _players)
			{
				if (_playerParty.TryGetUnit(player, out _) == false)
					return false;
			}

			int count = GetCount();
			Owner = _players.SafeGet(0);
			// Because && short-circuits, the probability roll happens only after the count
			// threshold is met. For example, with _requiredBonuses 2 and three matching actions,
			// the roll decides the result.
			if (count >= _requiredBonuses && RandomHelper.Roll100(_probability))
			{
				TriggeredThisTurn = true;
				return true;
			}

			return false;
		}

		public CharacterSheet GetOwner() => _players.SafeGet(0);

		private int GetCount()
		{
			int count = 0;

			// The pooled list is released when the using block ends, so it must not be kept past
			// this method.
			using (_unitsData.PoolBonusActions(out List<SBonusAction> bonusActions))
			{
				foreach (SBonusAction bonusAction in bonusActions)
				{
					if (Valid(bonusAction))
						++count;
				}
			}

			return count;
		}

		private bool Valid(SBonusAction bonusAction)
		{
			// Only actions recorded in the current turn count.
			if (bonusAction.turn != _flow.Turns)
				return false;

			return ValidTarget(bonusAction) && ValidSource(bonusAction);
		}

		private bool ValidTarget(SBonusAction bonusAction)
		{
			if (_target == ETarget.EntireTeam)
				return true;

			// RequestedUnits mode needs the acting unit to resolve to a party instance whose sheet
			// is one of _players.
			return _playerParty.TryGetInstance(bonusAction.unit, out CharacterInstance instance) && _players.Contains(instance.Sheet);
		}

		private bool ValidSource(SBonusAction bonusAction)
		{
			switch (_source)
			{
				case ESource.Any:
					return true;
				case ESource.Specific:
					Ability specificAbility = _table.GetAbilityImmediate(bonusAction.ability);
					return _eligibleAbilities.Contains(specificAbility);
				case ESource.SpecialActions:
				// Unknown source values fall through to the special-action rule, which rejects
				// abilities the table cannot resolve before it looks in the special-actions table.
				default:
					Ability specialAbility = _table.GetAbilityImmediate(bonusAction.ability);
					return specialAbility.IsNotNull() && _specialActionsTable.TryGetValue(specialAbility, out _);
			}
		}
	}
}
