using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A reward a mission gives (its asset name is its id in the save).</summary>
    [CreateAssetMenu(fileName = "MissionReward", menuName = "ValleLia/Missions/MissionReward")]
    public class MissionReward : RentetorScriptableObject
    {
    }
}
