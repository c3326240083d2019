using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A reward a mission gives (its asset name is its id in the save), of a type (coins, medal, ammo...).</summary>
    [CreateAssetMenu(fileName = "MissionReward", menuName = "ValleLia/Missions/MissionReward")]
    public class MissionReward : RentetorScriptableObject
    {
        [SerializeField] private MissionRewardType _rewardType;

        public MissionRewardType RewardType => _rewardType;
    }
}
