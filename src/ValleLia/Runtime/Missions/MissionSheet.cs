using System.Collections.Generic;
using Rentetor.ValleLia.LevelBuilding;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>
    /// A mission of the strategic map: a boss mission or not, its rooms (the first is where it starts), its secondary
    /// objectives, the XP it gives each unit when won, and the rewards it may give by category (main, secondary, negative).
    /// </summary>
    [CreateAssetMenu(fileName = "MissionSheet", menuName = "ValleLia/Missions/MissionSheet")]
    public class MissionSheet : RentetorScriptableObject, Rentetor.Tools.IUniqueId
    {
        [SerializeField] private string _displayName;
        [SerializeField] private bool _isBossMission;
        [SerializeField] private bool _isMiniboss;
        [Tooltip("The biome of a mission no campaign holds")]
        [SerializeField] private bool _hasBiome;
        [SerializeField] private EBiome _biome;
        [SerializeField] private string _poolId;
        [SerializeField] private List<string> _rooms = new List<string>();
        [SerializeField] private MissionObjective _mainObjective;
        [SerializeField] private List<MissionObjective> _secondaryObjectives = new List<MissionObjective>();
        [SerializeField] private int _xp;
        [SerializeField] private List<MissionReward> _rewards = new List<MissionReward>();
        [SerializeField] private List<MissionReward> _secondaryRewards = new List<MissionReward>();
        [SerializeField] private List<MissionReward> _negativeRewards = new List<MissionReward>();

        public string UniqueId => name;
        public string DisplayName => string.IsNullOrEmpty(_displayName) ? name : _displayName;
        public bool IsBossMission => _isBossMission;
        public bool IsMiniboss => _isMiniboss;
        public EBiome? Biome => _hasBiome ? _biome : (EBiome?)null;
        public MissionObjective MainObjective => _mainObjective;
        public List<MissionObjective> SecondaryObjectives => _secondaryObjectives;

        public bool HasObjectiveOfType(MissionObjectiveType type) =>
            _mainObjective.Safe()?.ObjectiveType == type || _secondaryObjectives.Exists(o => o != null && o.ObjectiveType == type);

        /// <summary>The XP each unit gains when the mission is won.</summary>
        public int Xp => _xp;

        /// <summary>The main rewards the mission may give.</summary>
        public IReadOnlyList<MissionReward> GetRewards() => _rewards;

        public IReadOnlyList<MissionReward> GetSecondaryRewards() => _secondaryRewards;

        public IReadOnlyList<MissionReward> GetRewards(EMissionRewardCategory category) => category switch
        {
            EMissionRewardCategory.Secondary => _secondaryRewards,
            EMissionRewardCategory.Negative => _negativeRewards,
            _ => _rewards,
        };

        /// <summary>The first reward of the category, given when nothing picked another.</summary>
        public MissionReward GetDefaultReward(EMissionRewardCategory category = EMissionRewardCategory.Mission)
        {
            IReadOnlyList<MissionReward> rewards = GetRewards(category);
            return rewards.Count > 0 ? rewards[0] : null;
        }

        public bool TryGetRewardOfType(MissionRewardType type, out MissionReward reward, EMissionRewardCategory category = EMissionRewardCategory.Mission)
        {
            foreach (MissionReward candidate in GetRewards(category))
            {
                if (candidate != null && candidate.RewardType == type)
                {
                    reward = candidate;
                    return true;
                }
            }
            reward = null;
            return false;
        }

        /// <summary>The room the mission starts in, and the pool it is drawn from.</summary>
        public string GetFirstRoomId(out string poolId)
        {
            poolId = _poolId;
            return _rooms.Count > 0 ? _rooms[0] : null;
        }
    }
}
