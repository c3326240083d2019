/*
 * FSM condition that holds once the full run has at least one completed campaign.
 */
using Rentetor.Tools.FSM;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    [CreateAssetMenu(fileName = "IsFullRunStartedCondition.asset", menuName = "MetalSlug/PlayerRun/EndRun/IsFullRunStartedCondition")]
    internal class IsFullRunStartedCondition : FsmCondition
    {
        [SerializeField] private FullRunData _fullRun = default;

        public override bool IsValid()
        {
            return _fullRun.CompletedCampaignCount() > 0;
        }
    }
}
