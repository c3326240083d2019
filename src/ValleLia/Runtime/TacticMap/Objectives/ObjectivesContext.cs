/*
 * Holds the current mission's main and secondary objectives with their statuses, lets the listed
 * computers decide those statuses again, and turns completed objectives into rewards. SetUp or
 * AdminResetObjectiveContext choose the objectives, and every status change goes through
 * SetStatuses, which notifies the registered listeners. FillRewards only reads the statuses and
 * the two reward references, so it adds nothing until a status is Completed.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>The mission's objectives (its main one and the secondary one picked), their status, and the rewards each gives once completed.</summary>
    [CreateAssetMenu(fileName = "ObjectivesContext", menuName = "ValleLia/TacticMap/ObjectivesContext")]
    public class ObjectivesContext : RentetorScriptableObject, IUpdateable<Action>
    {
        /// <summary>
        /// Read by category in FillRewards; here only AdminResetObjectiveContext writes them.
        /// </summary>
        [SerializeField] private MissionRewardReference _mainReward;
        [SerializeField] private MissionRewardReference _secondaryReward;
        /// <summary>
        /// Order matters: for each objective, the first computer whose Evaluate returns true
        /// decides its status.
        /// </summary>
        [Tooltip("What decides the status of the objectives of their kind as the mission goes")]
        [SerializeField] private List<MissionObjectiveComputer> _computers = new List<MissionObjectiveComputer>();

        private MissionObjective _mainObjective;
        private MissionObjective _secondaryObjective;
        private EObjectiveStatus _mainStatus;
        private EObjectiveStatus _secondaryStatus;
        /// <summary>
        /// Listeners added and removed by RegisterUpdateCallback; null when there are none, hence
        /// the null check when invoking.
        /// </summary>
        private Action _onUpdate;

        public MissionObjective MainObjective => _mainObjective;
        public MissionObjective SecondaryObjective => _secondaryObjective;
        public EObjectiveStatus MainStatus => _mainStatus;
        public EObjectiveStatus SecondaryStatus => _secondaryStatus;

        /// <summary>The objectives of <paramref name="mission"/>, none done yet.</summary>
        public void SetUp(MissionSheet mission, MissionObjective secondary)
        {
            // When this yields null, there is no main objective, so Evaluate keeps its status and
            // GetStatus reports None for it.
            _mainObjective = mission.Safe()?.MainObjective;
            _secondaryObjective = secondary;
            SetStatuses(EObjectiveStatus.None, EObjectiveStatus.None);
        }

        public void SetStatuses(EObjectiveStatus main, EObjectiveStatus secondary)
        {
            _mainStatus = main;
            _secondaryStatus = secondary;
            // Listeners are notified even when neither status actually changed.
            CallUpdateCallback();
        }

        /// <summary>The objectives' statuses as their computers decide them now (an objective no computer decides keeps its status).</summary>
        public void Evaluate()
        {
            // An objective that no computer claims keeps its current status. For example,
            // NoLossObjective claims a no-loss main objective and returns Failed once a unit has
            // died, while an unclaimed secondary objective stays at None.
            SetStatuses(Evaluate(_mainObjective, _mainStatus), Evaluate(_secondaryObjective, _secondaryStatus));
        }

        private EObjectiveStatus Evaluate(MissionObjective objective, EObjectiveStatus current)
        {
            foreach (MissionObjectiveComputer computer in _computers)
            {
                // A computer's out status is ignored unless it returns true; NoLossObjective
                // always writes a status but returns true only for its own objective type.
                if (objective != null && computer.Evaluate(objective, out EObjectiveStatus status)) return status;
            }
            return current;
        }

        public EObjectiveStatus GetStatus(MissionObjective objective)
        {
            // A null objective never matches, so it reports None even when a stored objective is
            // also null.
            if (objective != null && objective == _mainObjective) return _mainStatus;
            return objective != null && objective == _secondaryObjective ? _secondaryStatus : EObjectiveStatus.None;
        }

        /// <summary>The rewards of the objectives completed.</summary>
        public void FillRewards(List<MissionReward> rewards)
        {
            FillRewards(rewards, true);
            FillRewards(rewards, false);
        }

        /// <summary>The reward of the main (or the secondary) objective, if it was completed.</summary>
        public void FillRewards(List<MissionReward> rewards, bool main)
        {
            // Any status other than Completed, or its aliases Complete and Succeeded, adds
            // nothing.
            if ((main ? _mainStatus : _secondaryStatus) == EObjectiveStatus.Completed)
                FillRewards(main ? EMissionRewardCategory.Mission : EMissionRewardCategory.Secondary, rewards);
        }

        /// <summary>The reward the mission gives for a category (main or secondary).</summary>
        public void FillRewards(EMissionRewardCategory category, List<MissionReward> rewards)
        {
            // Every category other than Secondary reads the main reward; an empty reference adds
            // nothing.
            MissionReward reward = (category == EMissionRewardCategory.Secondary ? _secondaryReward : _mainReward).SafeGetObject();
            if (reward != null) rewards.Add(reward);
        }

        /// <summary>A tester's mission result: <paramref name="sheet"/>'s objectives with the statuses given.</summary>
        public void AdminResetObjectiveContext(MissionSheet sheet, EObjectiveStatus main, EObjectiveStatus secondary)
        {
            _mainObjective = sheet.MainObjective;
            // Only the sheet's first secondary objective is used; an empty list leaves no
            // secondary objective.
            _secondaryObjective = sheet.SecondaryObjectives.Count > 0 ? sheet.SecondaryObjectives[0] : null;
            // The rewards are replaced before SetStatuses fires, so listeners already see the new
            // rewards.
            _mainReward.SafeSetObject(sheet.GetDefaultReward());
            _secondaryReward.SafeSetObject(sheet.GetDefaultReward(EMissionRewardCategory.Secondary));
            SetStatuses(main, secondary);
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            // Adding the same callback twice makes it run twice; each removal takes off one
            // instance.
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }

        public void CallUpdateCallback() => _onUpdate?.Invoke();
    }
}
