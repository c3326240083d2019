using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Objectives;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The rewards a won mission earned, kept in the map's save from its result (Keep) until they are all given (Clear), so
    /// that Continue, after a quit between, gives those left (Restore: the mission of the node visited last, the rewards it
    /// earned, its objectives completed for them).
    /// </summary>
    public class EarnedRewardsTransition : TransitionView
    {
        public enum EStep { Keep, Clear, Restore }

        [SerializeField] private EStep _step;
        [SerializeField] private StrategicMapContext _map;
        [SerializeField] private ObjectivesContext _objectives;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private MissionRewardReference _mainReward;
        [SerializeField] private MissionRewardReference _secondaryReward;

        protected override IEnumerator GetRun()
        {
            var main = new List<MissionReward>();
            var secondary = new List<MissionReward>();
            if (_step == EStep.Keep)
            {
                _objectives.FillRewards(main, true);
                _objectives.FillRewards(secondary, false);
            }
            if (_step != EStep.Restore)
            {
                _map.SetEarnedRewards(main.Count > 0 ? main[0] : null, secondary.Count > 0 ? secondary[0] : null);
                yield break;
            }
            _mission.SetObject(_map.GetEarnedRewards(out MissionReward earnedMain, out MissionReward earnedSecondary));
            _mainReward.SetObject(earnedMain);
            _secondaryReward.SetObject(earnedSecondary);
            _objectives.SetStatuses(earnedMain != null ? EObjectiveStatus.Completed : EObjectiveStatus.Failed,
                earnedSecondary != null ? EObjectiveStatus.Completed : EObjectiveStatus.Failed);
        }
    }
}
