/*
 * Plays the mission result screen for the main and secondary objectives and applies their rewards.
 * For a completed group, it fills a pooled list with that category's rewards, plays the complete
 * animation, then plays staggered reward animations that each apply their reward when done. A
 * failed group plays the failed animation instead. The main group always runs before the secondary
 * group.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections;
using System.Collections.Generic;
using Values;
using UnityEngine;
using Rentetor.ValleLia.TacticMap.Objectives;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ApplyObjectivesRewardsTransition : TransitionView
    {
        [SerializeField]
        private ApplyMissionReward _applyReward = default;
        [SerializeField]
        private ObjectivesContextReference _objectivesContext = default;
        [SerializeField]
        private MissionResultObjectiveTransition _mainObjective = default;
        [SerializeField]
        private MissionResultObjectiveTransition _secondaryObjectives = default;
        [SerializeField]
        private FloatValueRef _objectiveTransitionDelay = default;
        [SerializeField]
        private FloatValueRef _completedTransitionDelay = default;
        [SerializeField]
        private FloatValueRef _rewardTransitionDelay = default;

        protected override IEnumerator GetRun()
        {
            yield return ApplyRewards();
        }

        #region Main

        private IEnumerator ApplyRewards()
        {
            using (PoolableList<MissionReward>.Pool(out List<MissionReward> rewards))
            {
                ObjectivesContext context = _objectivesContext.Object;
                // Main objective rewards come from the Mission category and secondary ones from
                // the Secondary category.
                if (context.MainStatus == TacticMap.Flow.EObjectiveStatus.Complete)
                {
                    context.FillRewards(EMissionRewardCategory.Mission, rewards);
                    yield return ApplyObjectiveRewards(_mainObjective, rewards);
                    // Empties the shared pooled list so the secondary rewards are not added after
                    // the main ones.
                    rewards.Clear();
                }
                else
                {
                    yield return _mainObjective.PlayFailedAnimation();
                }
                // Secondary Objecives
                if (context.SecondaryStatus == TacticMap.Flow.EObjectiveStatus.Complete)
                {
                    // The pause between the groups is taken only when the secondary objectives
                    // were completed.
                    yield return new RentetorWaitForSeconds(_objectiveTransitionDelay.SafeGetOrDefault());
                    context.FillRewards(EMissionRewardCategory.Secondary, rewards);
                    yield return ApplyObjectiveRewards(_secondaryObjectives, rewards);
                }
                else
                {
                    yield return _secondaryObjectives.PlayFailedAnimation();
                }
            }
        }

        private IEnumerator ApplyObjectiveRewards(MissionResultObjectiveTransition objectives, List<MissionReward> rewards)
        {
            using (PoolableList<WaitForRentetorCoroutine>.Pool(out List<WaitForRentetorCoroutine> routines))
            using (PoolableList<MissionResultObjectiveRewardTransition>.Pool(out List<MissionResultObjectiveRewardTransition> transitions))
            {
                objectives.FillTransitions(transitions);
                // Started without waiting, so the reward animations overlap it; it is awaited
                // together with them at the end.
                routines.Add(CoroutineHelper.StartCoroutine(objectives.PlayCompleteAnimation()));
                yield return new RentetorWaitForSeconds(_completedTransitionDelay.SafeGetOrDefault());
                foreach (MissionReward reward in rewards)
                {
                    routines.Add(CoroutineHelper.StartCoroutine(ApplyObjectiveReward(objectives, reward, transitions)));
                    // Example: with a 0.5 s completion delay and a 0.2 s reward delay, three
                    // rewards start at 0.5, 0.7 and 0.9 s, and the final wait begins at 1.1 s.
                    yield return new RentetorWaitForSeconds(_rewardTransitionDelay.SafeGetOrDefault());
                }
                yield return CoroutineHelper.WaitForRoutines(routines);
            }
        }

        private IEnumerator ApplyObjectiveReward(MissionResultObjectiveTransition objectives, MissionReward reward, List<MissionResultObjectiveRewardTransition> transitions)
        {
            // When no matching reward transition is found, the reward is applied at once with no
            // animation.
            if (objectives.TryGetRunAndRemove(reward, transitions, out IEnumerator transition)) yield return transition;
            _applyReward.ApplyReward(reward);
        }
        #endregion
    }
}
