/*
 * Passes through the campaign victory condition's IsValid(). It is not savable, so it is
 * recomputed on every read.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "EndCampaignDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/EndCampaignDialogCondition")]
    internal class EndCampaignDialogCondition : DialogCondition
    {
        [SerializeField]
        private VictoryCampaignRunCondition _condition = null;

        protected override bool Compute()
        {
            return _condition.IsValid();
        }
    }
}
