/*
 * Drains level-up alerts from the mission reward step one at a time, logging each and waiting the
 * configured delay before asking for the next. It ends when no alert is left.
 */
using System.Collections;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class TryLevelUpAlertTransition : TransitionView
    {
        [SerializeField] private ApplyMissionReward _applyReward = null;
        [SerializeField] private FloatValueRef _delay = null;

        protected override IEnumerator GetRun()
        {
            while (_applyReward.TryLevelUpAlert(out string levelUpAlert))
            {
                Debug.Log(levelUpAlert);
                yield return new RentetorWaitForSeconds(_delay.SafeGetOrDefault());
            }
        }
    }
}
