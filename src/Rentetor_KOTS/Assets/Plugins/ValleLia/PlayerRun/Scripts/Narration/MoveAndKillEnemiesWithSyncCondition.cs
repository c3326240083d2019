/*
 * A dialog condition that needs _user and every required player in the party, and then compares
 * the tracked RalfAchievement counter with _value. GetOwner always reports _user, whether or not
 * the condition passed.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal class MoveAndKillEnemiesWithSyncCondition : SavableDialogCondition, ICharacterOwner
	{
		[SerializeField]
		private int _value = 5;

		[Header("Players")]
		[SerializeField]
		private CharacterParty _playerParty = null;

		[SerializeField]
		private CharacterSheet _user = null;

		[SerializeField]
		private List<CharacterSheet> _requiredPlayers = null;

		[SerializeField]
		private UnitsTrackedData _unitsData = null;

		protected override bool Compute()
		{
			if (CheckPlayers() == false)
				return false;

			// The counter check runs only after the party check succeeds. With the default of 5, a
			// counter of 5 or more passes.
			return _unitsData.RalfAchievement >= _value;
		}

		public CharacterSheet GetOwner() => _user;

		/// <summary>
		/// Fails at the first sheet missing from the party, starting with _user.
		/// </summary>
		private bool CheckPlayers()
		{
			if (_playerParty.TryGetUnit(_user, out _) == false)
				return false;

			foreach (CharacterSheet player in _requiredPlayers)
			{
				if (_playerParty.TryGetUnit(player, out _) == false)
					return false;
			}

			return true;
		}
	}
}
