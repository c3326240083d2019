/*
 * A dialog condition that needs every listed sheet in the party and checks bonus movements won
 * this turn, as reported by ApplyBonusMovement. In Units mode each listed unit must reach the
 * threshold itself. In Team mode the sum over every party instance must reach it.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Path;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = nameof(BonusMovementsInTurnCondition), menuName = "MetalSlug/PlayerRun/Narration/Conditions/" + nameof(BonusMovementsInTurnCondition))]
	internal class BonusMovementsInTurnCondition : SavableDialogCondition
	{
		enum ETargets : int
		{
			Team,
			Units
		}

		[SerializeField]
		private int _requiredWonBonusesInOneTurn = 3;

		[SerializeField]
		private CharacterParty _playerParty = null;

		[SerializeField]
		private List<CharacterSheet> _sheets = null;

		[SerializeField]
		private ETargets _targets = ETargets.Units;

		[SerializeField]
		private ApplyBonusMovement _applyBonusMovement = null;

		protected override bool Compute()
		{
			foreach (CharacterSheet sheet in _sheets)
			{
				if (_playerParty.TryGetUnit(sheet, out CharacterInstance unit) == false)
					return false;

				int wonBonuses = _applyBonusMovement.GetBonusesWonThisTurn(unit);
				// In Team mode this loop only checks that each listed unit is present.
				if (_targets == ETargets.Units && wonBonuses < _requiredWonBonusesInOneTurn)
					return false;
			}

			// For example, with a threshold of 3 and party units that won 1, 0 and 2, the total is
			// 3 and the check passes.
			if (_targets == ETargets.Team && Total() < _requiredWonBonusesInOneTurn)
				return false;

			return true;
		}

		private int Total()
		{
			int total = 0;
			foreach (CharacterInstance unit in _playerParty.AllInstances)
			{
				int wonBonuses = _applyBonusMovement.GetBonusesWonThisTurn(unit);
				total += wonBonuses;
			}

			return total;
		}
	}
}
