/*
 * Advances the intermission dialog counter when entering a strategic-map view. The counter only
 * moves if a campaign is running and any listed intermission condition is valid. The counter is
 * keyed by the campaign's unique id and the latest node region index. The work happens when GetRun
 * is called, and the returned coroutine does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal class TryIncrementIntermissionViewTransition : TransitionView
	{
		[SerializeField] private MacroData				_macroData						= null;
		[SerializeField] private CampaignRunData		_campaign						= null;
		[SerializeField] private StrategicMapContext	_context						= null;
		[SerializeField] private List<IntermissionDialogCondition> _intermisionConditions = null;

		protected override IEnumerator GetRun()
		{
			if(!_campaign.TryGetCampaign(out CampaignSheet campaign)) return CoroutineHelper.Null;
			if(!IsIntermissionDialog()) return CoroutineHelper.Null;
			
			int currentNodeIndex = _context.LatestNodeRegionIndex;
			_macroData.IncrementIntermissionDialogIndex(campaign.UniqueId , currentNodeIndex);

			return CoroutineHelper.Null;
		}

		private bool IsIntermissionDialog()
		{
			foreach (var intermisionCondition in _intermisionConditions)
			{
				// Null entries are skipped, and one valid condition is enough.
				if(intermisionCondition.IsNotNull() && intermisionCondition.IsValid) return true;
			}
			return false;
		}
	}
}
