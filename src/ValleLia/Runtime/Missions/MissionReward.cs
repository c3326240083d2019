using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A reward a mission gives (its asset name is its id in the save): an amount of a type (coins, medal, ammo...).</summary>
    [CreateAssetMenu(fileName = "MissionReward", menuName = "ValleLia/Missions/MissionReward")]
    public class MissionReward : RentetorScriptableObject
    {
        [SerializeField] private MissionRewardType _rewardType;
        [SerializeField] private int _amount;

        public MissionRewardType RewardType => _rewardType;
        public int RewardAmount => _amount;
        public string DisplayName => name;
    }
}
