/*
 * Records the end of a campaign run. The current run's data is added to the full run, and the
 * macro data gets a win and a completed mark for its campaign id.
 */
using System.Collections;

using Rentetor.Tools.FSM;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    internal class CompleteWayTransition : TransitionView
    {
        [SerializeField] private MacroData _macro = default;
        [SerializeField] private FullRunData _fullRun = default;
        [SerializeField] private CampaignRunData _campaignRun = default;
        [Header("First Run")]
        [SerializeField] private Rentetor.ValleLia.Campaigns.CampaignSheet _firstRun = default;
        [SerializeField] private Rentetor.ValleLia.Campaigns.CampaignSheet _firstRunOverride = default;

        protected override IEnumerator GetRun()
        {
            var data = _campaignRun.GetData();

            // Handle first run
            if (data.campaignId == _firstRun.UniqueId)
            {
                data.campaignId = _firstRunOverride.UniqueId;
            }

            _fullRun.PushCompletedCampaignRun(data);
            _macro.IncrementCampaignWin(data.campaignId);
            _macro.SetCampaignCompleted(data.campaignId);
            yield break;
        }
    }
}
