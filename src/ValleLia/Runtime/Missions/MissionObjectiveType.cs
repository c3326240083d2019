using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A kind of mission objective (rescue, destroy, escort...).</summary>
    [CreateAssetMenu(fileName = "MissionObjectiveType", menuName = "ValleLia/Missions/MissionObjectiveType")]
    public class MissionObjectiveType : RentetorScriptableObject
    {
    }
}
