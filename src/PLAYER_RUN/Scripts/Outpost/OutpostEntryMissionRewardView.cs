/*
 * Shows the mission reward of an outpost entry: a bool target flags whether one exists, and the
 * nested reward view receives it.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryMissionRewardView : OutpostEntryUiElement
    {
        [SerializeField]
        private MissionRewardUiView _view;
        [SerializeField]
        private BoolTarget _anyMissionReward;

        protected override void SetUp(OutpostEntry instance)
        {
            MissionReward reward = instance?.Reward;

            // False both when the entry is null and when it has no reward, and the view is then
            // given null.
            _anyMissionReward.SafeSetValue(reward != null);
            _view.SetInstance(reward);
        }
    }
}
