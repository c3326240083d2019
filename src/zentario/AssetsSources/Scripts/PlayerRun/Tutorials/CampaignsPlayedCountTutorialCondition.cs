/*
 * True once the recorded wins plus losses over all available campaigns reach the configured
 * mission count.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using Rentetor.Tools.Tutorials;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "CampaignsPlayedCountTutorialCondition.tutoCondition.asset", menuName = "ValleLia/Tutorials/CampaignsPlayedCountTutorialCondition")]
    internal class CampaignsPlayedCountTutorialCondition : TutorialCondition
    {
        [SerializeField] private MacroData _macroData = default;
        [SerializeField] private IntValueRef _missionCount = default;

        protected override bool Compute()
        {
            // The pooled list is released at the end of the using block, including after the
            // return inside it.
            using (PoolableList<CampaignSheet>.Pool(out var availableCampaigns))
            {
                int wholeCount = 0;
                _macroData.FillAvailableCampaigns(availableCampaigns);
                foreach (var campaign in availableCampaigns)
                {
                    wholeCount += _macroData.GetCampaignWins(campaign.UniqueId);
                    wholeCount += _macroData.GetCampaignLosses(campaign.UniqueId);
                }
                // Example: 2 wins and 1 loss in one campaign plus 1 loss in another give 4, which
                // meets a count of 4.
                return wholeCount >= _missionCount;
            }
        }
    }
}
