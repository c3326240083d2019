/*
 * Passes when the campaign held in the shared reference is one of the configured campaigns. An
 * empty reference fails the check.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "CampaignDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/CampaignDialogCondition")]
    internal class CampaignDialogCondition : DialogCondition
    {
        [SerializeField] private List<CampaignSheet> _campaigns;
        [SerializeField] private CampaignSheetReference _reference;

        protected override bool Compute()
        {
            // The reference is read on each evaluation, so the result follows whichever campaign
            // was last written there.
            var campaign = _reference.SafeGetObject();
            if (campaign.IsNull())
                return false;

            return _campaigns.Contains(campaign);
        }
    }
}
