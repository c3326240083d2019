/*
 * Starts a campaign run from the selected campaign. It clears the saved run data, makes the
 * selected campaign the current run, counts one more try for it, then waits for a full save so
 * that all three changes are written together.
 */
using System.Collections;

using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.FSM;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    // WARNING : Full save
    internal class SelectCampaignTransition : TransitionView
    {
        [SerializeField] private CampaignSheetReference _selectedCampaign = default;
        [SerializeField] private CampaignRunData _campaign = default;
        [SerializeField] private PlayerSave _save = default;
        [SerializeField] private MacroData _macro = default;

        protected override IEnumerator GetRun()
        {
            _save.ClearCampaignRunData();
            // Used directly below with no null check, so a campaign must be selected before this
            // transition runs.
            var campaign = _selectedCampaign.SafeGetObject();
            _campaign.SelectCampaign(campaign);
            // This try count is what IsVisitedWayView reads to mark a campaign as visited.
            _macro.IncreamentCampaignTries(campaign.UniqueId);
            yield return _save.SaveAll();
        }
    }
}
