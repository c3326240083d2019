using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A mission of the strategic map: a boss mission or not, the main and secondary rewards it may give.</summary>
    [CreateAssetMenu(fileName = "MissionSheet", menuName = "ValleLia/Missions/MissionSheet")]
    public class MissionSheet : RentetorScriptableObject
    {
        [SerializeField] private bool _isBossMission;
        [SerializeField] private List<MissionReward> _rewards = new List<MissionReward>();
        [SerializeField] private List<MissionReward> _secondaryRewards = new List<MissionReward>();

        public string UniqueId => name;
        public bool IsBossMission => _isBossMission;

        /// <summary>The main rewards the mission may give.</summary>
        public IReadOnlyList<MissionReward> GetRewards() => _rewards;

        public IReadOnlyList<MissionReward> GetSecondaryRewards() => _secondaryRewards;
    }
}
