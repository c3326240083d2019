using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>Decides a no-loss objective: completed while none of the player's units has fallen in the mission (as recorded), failed once one has.</summary>
    [CreateAssetMenu(fileName = "NoLossObjective", menuName = "ValleLia/TacticMap/Objectives/NoLossObjective")]
    public class NoLossObjective : MissionObjectiveComputer
    {
        [SerializeField] private MissionObjectiveType _noLoss;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private UnitsTrackedData _unitsData;

        protected override bool TryEvaluate(MissionObjective objective, out EObjectiveStatus status)
        {
            status = _playerParty.AllInstances.Exists(u => _unitsData.TurnOfDeath(u) >= 0) ? EObjectiveStatus.Failed : EObjectiveStatus.Completed;
            return objective.ObjectiveType == _noLoss;
        }
    }
}
