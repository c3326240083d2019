using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A kind of mission reward (coins, medal, ammo, arsenal...).</summary>
    [CreateAssetMenu(fileName = "MissionRewardType", menuName = "ValleLia/Missions/MissionRewardType")]
    public class MissionRewardType : RentetorScriptableObject
    {
    }
}
