/*
 * Passes when the current campaign's latest streak of consecutive wins or losses, looked up by its
 * unique id, equals the configured count. With no current campaign it fails.
 */
using Rentetor.ValleLia.Campaigns;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "CampaignFailsCountDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/CampaignFailsCountDialogCondition")]
    internal class CampaignFailsCountDialogCondition : DialogCondition
    {
        [SerializeField] private MacroData _macroData;
        [SerializeField] private CampaignRunData _campaign;
        [SerializeField] private int _exactWinsOrDefeatCount;
        
        protected override bool Compute()
        {
            if (!_campaign.TryGetCampaign(out var campaign))
                return false;

            // The match is exact, so a streak that runs past the count no longer passes.
            return _macroData.GetCampaignLastConsecutiveWinsOrLosses(campaign.UniqueId) == _exactWinsOrDefeatCount;
        }
    }
}
