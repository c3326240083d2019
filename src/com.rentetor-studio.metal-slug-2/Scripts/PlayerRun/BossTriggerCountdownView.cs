/*
 * Mission sheet UI element that reads the region boss trigger countdown and writes two counts into
 * int targets. SetUp does not use the passed sheet; both values come only from the condition's
 * TryGetMissionLeft out parameters.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BossTriggerCountdownView : MissionSheetUiElement
    {
        [SerializeField]
        private IsRegionBossTriggeredCondition _regionBossTriggerCondition;

        [SerializeField]
        private IntTarget _missionsCompleted;

        [SerializeField]
        private IntTarget _missionsLeftBeforeTrigger;

        protected override void SetUp(MissionSheet instance)
        {
            _regionBossTriggerCondition.TryGetMissionLeft(out int missionLeft, out int totalMissionRequired);

            _missionsCompleted.SafeSetValue(totalMissionRequired);
            _missionsLeftBeforeTrigger.SafeSetValue(missionLeft);
        }
    }
}
