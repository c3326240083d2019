/*
 * Passes when the current region has no missions left before its boss.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    [CreateAssetMenu(fileName = "IsRegionBossTriggeredCondition",
        menuName = "MetalSlug/StrategicMap/IsRegionBossTriggeredCondition")]
    public class IsRegionBossTriggeredCondition : FsmCondition
    {
        private const int VisitedCountOffset = 1;

        [SerializeField] private CampaignRunData _campaignRun;

        public bool TryGetMissionLeft(out int missionLeft, out int missionCompleted)
        {
            missionCompleted = 0;
            missionLeft = 0;

            // With no current region, both outputs stay 0 and the condition fails.
            if (!_campaignRun.TryGetCurrentRegion(out RegionSheet region))
            {
                return false;
            }

            // Example: with MissionCountBeforeBoss at 5, four wins leave 1 and the condition
            // fails, while five or more wins leave 0 or less and it passes.
            missionCompleted = _campaignRun.GetCurrentRegionMissionWinCount();
            missionLeft = region.MissionCountBeforeBoss - missionCompleted;
            return true;
        }

        public override bool IsValid()
        {
            return TryGetMissionLeft(out int missionLeft, out int _) && missionLeft < VisitedCountOffset;
        }
    }
}
