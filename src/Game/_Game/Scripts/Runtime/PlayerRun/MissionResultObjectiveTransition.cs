/*
 * Holds the completed and failed transitions for a mission objective result, along with the
 * per-reward transitions among its children. FillTransitions builds the list of reward
 * transitions. TryGetRunAndRemove takes the one matching a reward out of that list, so each is
 * played at most once.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class MissionResultObjectiveTransition : MonoBehaviour
    {
        [SerializeField] private TransitionView _completedTransition = null;
        [SerializeField] private TransitionView _failedTransition = null;

        internal IEnumerator PlayCompleteAnimation() => _completedTransition.Run();
        internal IEnumerator PlayFailedAnimation()
        {
            // With no failed transition assigned, the method returns null, so callers must handle
            // a null routine.
            if (!_failedTransition.IsNull())
            {
                return _failedTransition.Run();
            }

            return null;
        }

        internal void FillTransitions(List<MissionResultObjectiveRewardTransition> transitions)
        {
            // Passing true includes inactive children, so hidden reward elements are gathered too.
            GetComponentsInChildren<MissionResultObjectiveRewardTransition>(true, transitions);
            // Walks backward so that RemoveAt does not shift entries not yet checked.
            for (int i = transitions.Count - 1; i >= 0; i--)
            {
                if (!transitions[i].IsValid())
                {
                    transitions.RemoveAt(i);
                }
            }
        }
        internal bool TryGetRunAndRemove(MissionReward reward, List<MissionResultObjectiveRewardTransition> transitions, out IEnumerator routine)
        {
            for (int i = 0; i < transitions.Count; i++)
            {
                var transition = transitions[i];
                if (!transition.TryGetRun(reward, out routine))
                {
                    continue;
                }

                // Only the first match is removed, so a second call for the same reward finds
                // nothing or the next matching element.
                transitions.RemoveAt(i);
                return true;
            }
            routine = null;
            return false;
        }
    }
}
