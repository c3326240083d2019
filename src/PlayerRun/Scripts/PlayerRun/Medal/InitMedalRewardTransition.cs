/*
 * Runs as a state transition that reads the selected mission's medal reward amount and rebuilds
 * the medal reward choices with the current map node's seed. The fill is yielded wrapped in
 * ForeachTime(0.333f).
 */
using System.Collections;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Extensions;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun {
    internal class InitMedalRewardTransition : TransitionView {
        [SerializeField] private MissionSheetReference _mission = default;
        [SerializeField] private MissionRewardType _medalType;
        [SerializeField] private FillMedalRewardsEntries _fillMedal = default;
        [SerializeField] private StrategicMapContext _mapContext = default;
        protected override IEnumerator GetRun() {
            // -1 means there is no medal reward. Fill then draws nothing and publishes the
            // no-reward coin amount instead.
            int rewardsCount = -1;
            if (_mission.Object.IsNotNull() && _mission.Object.TryGetRewardOfType(_medalType, out var reward)) {
                rewardsCount = reward.RewardAmount;
            }
            yield return _fillMedal.Fill(rewardsCount, _mapContext.CurrentNodeSeed).ForeachTime(0.333f);
        }
    }
}
