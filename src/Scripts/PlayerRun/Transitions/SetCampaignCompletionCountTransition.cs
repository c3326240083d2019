/*
 * Transition that copies two progress counts into int values for display. The campaign's win count
 * is copied only when a campaign is selected, and the regions won in the run only when a full run
 * save exists. A count whose source is missing keeps its previous value.
 */
#region Usings

using System.Collections;
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	public class SetCampaignCompletionCountTransition : TransitionView
	{
		[SerializeField] private MacroData _macro;
		[SerializeField] private CampaignRunData _campaignData;
		[SerializeField] private FullRunData _fullRun;
		[SerializeField] private IntValue _campaignCompletionCount;
		[SerializeField] private IntValue _regionsWonInRunCount;

		protected override IEnumerator GetRun()
		{
			if (_campaignData.TryGetCampaign(out var campaignSheet))
			{
				// Wins are looked up by the campaign's unique id in the macro data, so they cover
				// every run, not only the current one.
				int wins = _macro.GetCampaignWins(campaignSheet.UniqueId);
				_campaignCompletionCount.SafeSet(wins);
			}

			if (_fullRun.HasSave)
			{
				int regionsWonInRun = _fullRun.CompletedCampaignCount();
				_regionsWonInRunCount.SafeSet(regionsWonInRun);
			}

			// Unlike the other transitions here, this one yields a null step before it ends.
			yield return null;
		}
	}
}
