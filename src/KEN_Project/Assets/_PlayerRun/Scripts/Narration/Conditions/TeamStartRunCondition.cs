/*
 * Passes when the party saved at the start of the run contains the configured character sheets, or
 * when no sheets are configured. The player characters are filled into a pooled list, and the
 * comparison is done by Contains.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = "TeamStartRunCondition" , menuName = "ValleLia/PlayerRun/Narration/Conditions/TeamStartRunCondition")]
	internal class TeamStartRunCondition : SavableDialogCondition
	{
		[Header("Team")]
		[SerializeField] private PartySaveData				_partySaveData	= null;
		[SerializeField] private List<CharacterSheet>	_sheets			= null;

		protected override bool Compute()
		{
			if(_sheets.IsNullOrEmpty()) return true;
			using(PoolableList<CharacterSheet>.Pool(out List<CharacterSheet> players))
			{
				_partySaveData.FillPlayerCharacters(players);
				return players.Contains(_sheets);
			}
		}
	}
}
