using Rentetor.ValleLia.Characteristics;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>An objective of a mission (its asset name is its id in the save), of a type, with its values (turns...) and its text.</summary>
    [CreateAssetMenu(fileName = "MissionObjective", menuName = "ValleLia/Missions/MissionObjective")]
    public class MissionObjective : RentetorScriptableObject
    {
        [SerializeField] private MissionObjectiveType _objectiveType;
        [SerializeField] private CharacteristicValues _values = new CharacteristicValues();
        [Tooltip("Its text; {0} is the number of turns left")]
        [SerializeField] private string _description;

        public MissionObjectiveType ObjectiveType => _objectiveType;

        public int GetValue(Characteristic characteristic) => _values.GetValue(characteristic);

        public string Format(int remainingTurns) => string.Format(string.IsNullOrEmpty(_description) ? name : _description, remainingTurns);
    }
}
