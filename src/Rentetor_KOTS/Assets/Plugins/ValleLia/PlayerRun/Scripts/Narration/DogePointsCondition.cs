/*
 * A dialog condition that needs every listed player in the party, each with an ApplyAdrenaline
 * surge of at least _requiredDodge. An empty list passes. GetOwner reports the first listed
 * player.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Adrenaline;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = nameof(DogePointsCondition), menuName = "MetalSlug/PlayerRun/Narration/Conditions/" + nameof(DogePointsCondition))]
	internal class DogePointsCondition : SavableDialogCondition, ICharacterOwner
	{
		[SerializeField]
		private CharacterParty _playerParty = null;

		[SerializeField]
		private List<CharacterSheet> _players = null;

		[SerializeField]
		private int _requiredDodge = 8;

		[SerializeField]
		private ApplyAdrenaline _applyAdrenaline = null;

		protected override bool Compute()
		{
			foreach (CharacterSheet player in _players)
			{
				// A missing unit returns before GetSurge is called. For example, with a
				// requirement of 8, surges of 9 and 7 fail.
				if (_playerParty.TryGetUnit(player, out CharacterInstance unit) == false || _applyAdrenaline.GetSurge(unit) < _requiredDodge)
					return false;
			}

			return true;
		}

		public CharacterSheet GetOwner() => _players.SafeGet(0);
	}
}
