/*
 * Marks a rescue objective Completed once any prisoner on the current map is rescued, and None
 * before that.
 */
using System;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>Decides a rescue objective: completed once a prisoner of the map was rescued.</summary>
    [CreateAssetMenu(fileName = "RescuePowObjective", menuName = "ValleLia/TacticMap/Objectives/RescuePowObjective")]
    public class RescuePowObjective : MissionObjectiveComputer
    {
        [SerializeField] private MissionObjectiveType _rescuePow;
        [SerializeField] private TacticMapFlowManager _flow;

        protected override bool TryEvaluate(MissionObjective objective, out EObjectiveStatus status)
        {
            // Every evaluation scans all PrisonerInstance children of the map, so one rescued
            // prisoner out of three already gives Completed.
            status = Array.Exists(_flow.TacticMap.GetComponentsInChildren<PrisonerInstance>(), p => p.Rescued) ? EObjectiveStatus.Completed : EObjectiveStatus.None;
            // The status is filled in for any objective, but the call reports true only for the
            // configured objective type.
            return objective.ObjectiveType == _rescuePow;
        }
    }
}
