using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>An objective of a mission (its asset name is its id in the save), of a type.</summary>
    [CreateAssetMenu(fileName = "MissionObjective", menuName = "ValleLia/Missions/MissionObjective")]
    public class MissionObjective : RentetorScriptableObject
    {
        [SerializeField] private MissionObjectiveType _objectiveType;

        public MissionObjectiveType ObjectiveType => _objectiveType;
    }
}
