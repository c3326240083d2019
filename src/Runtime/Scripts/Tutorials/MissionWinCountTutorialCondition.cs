/*
 * Met once the campaign run's mission win count reaches the configured threshold; with a threshold
 * of 3, it becomes true on the third win.
 */
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "MissionWinCountTutorialCondition.tutoCondition.asset", menuName = "MetalSlug/Tutorials/MissionWinCountTutorialCondition")]
    internal class MissionWinCountTutorialCondition : TutorialCondition
    {
        [SerializeField] 
        private CampaignRunData _campaignRunData;
        [SerializeField]
        private Values.IntValueRef _missionCount;

        protected override bool Compute()
        {
            return _campaignRunData.GetMissionWinCount() >= _missionCount;
        }
    }
}
