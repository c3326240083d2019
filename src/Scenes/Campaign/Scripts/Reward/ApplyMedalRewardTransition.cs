/*
 * Applies the chosen medal reward: the selected ability goes to its owning character, or a fixed
 * coin amount is paid when no owner or ability is set.
 */
using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
	internal class ApplyMedalRewardTransition : TransitionView
	{
		[SerializeField]
		private PartySaveData _playerParty;

		[SerializeField]
		private Purse _purse;

		[SerializeField]
		private MedalRewardChoiceReference _selectedReward;

		[SerializeField]
		private Values.IntValue _coinReward;

		protected override IEnumerator GetRun()
		{
			var reward = _selectedReward.SafeGetObject();
			var character = reward?.Owner;
			var ability = reward?.Ability;
			if (character.IsNull() || ability == null)
			{
				_purse.AddCoins(_coinReward);
				yield break;
			}

			var index = _playerParty.GetCharacterIndex(character);
			_playerParty.AddNewAbility(index, ability.ability);
			// A MAJOR chain ability replaces its requirement, which is removed from the same
			// character.
			if (ability.requirement != null && ability.chainType == Abilities.EChainType.MAJOR)
				_playerParty.RemoveAbility(index, ability.requirement);
			character?.CallUpdateCallback();
		}
	}
}
