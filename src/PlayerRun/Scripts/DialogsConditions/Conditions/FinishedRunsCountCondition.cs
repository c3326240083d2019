/*
 * Counts finished runs as the campaign wins plus all losses, and compares the total with
 * _requiredRuns. The campaign counted is the demo campaign when _isDemo is true and the _city
 * campaign otherwise.
 */
using Rentetor.ValleLia.Campaigns;
using Values;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class FinishedRunsCountCondition : SavableDialogCondition
    {
        [SerializeField]
        private MacroData _macro = null;
        [SerializeField]
        private CampaignSheet _city = null;
        [SerializeField]
        private BoolValue _isDemo = null;
        [SerializeField]
        private CampaignSheet _demoCampaign = null;
        [SerializeField]
        private int _requiredRuns = 1;

        protected override bool Compute()
        {
            int count = 0;

            if (_isDemo.SafeGetValue())
                count += _macro.GetCampaignWins(_demoCampaign.UniqueId);
            else
                count += _macro.GetCampaignWins(_city.UniqueId);

            // Losses are added whatever the campaign. For example, 2 wins and 1 loss give 3, which
            // passes a requirement of 1.
            count += _macro.TotalLosses();

            return count >= _requiredRuns;
        }
    }
}
