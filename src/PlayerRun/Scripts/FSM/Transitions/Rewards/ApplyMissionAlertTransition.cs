/*
 * Transition that applies the selected mission's alert right away and returns null instead of a
 * coroutine, so all of its work happens in this one call.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.Tools.FSM;
using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ApplyMissionAlertTransition : TransitionView
    {
        [SerializeField]
        private ApplyMissionReward _applyReward = default;
        [SerializeField]
        private MissionSheetReference _mission = default;

        protected override IEnumerator GetRun()
        {
            _applyReward.ApplyAlert(_mission.Object);
            return null;
        }
    }
}
