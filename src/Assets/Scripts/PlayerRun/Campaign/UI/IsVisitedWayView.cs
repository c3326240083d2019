/*
 * UI element marking a campaign as visited once the macro data has counted at least one try for
 * it, and as not visited for a null sheet.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.ValueTarget;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    public class IsVisitedWayView : CampaignSheetUiElement
    {
        [SerializeField] private MacroData _macro = default;

        [SerializeField] private BoolTarget _isVisited;

        protected override void SetUp(CampaignSheet instance)
        {
            if (instance.IsNull())
            {
                _isVisited.SafeSetValue(false);
                return;
            }
            // Tries are counted when a campaign is selected, so any campaign that was started at
            // least once counts, whether or not it was won.
            _isVisited.SafeSetValue(_macro.GetCampaignTries(instance.UniqueId) > 0);
        }
    }
}
