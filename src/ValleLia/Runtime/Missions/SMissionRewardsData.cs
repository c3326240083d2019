using System;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>The saved rewards of the mission under way: their ids.</summary>
    [Serializable]
    public struct SMissionRewardsData
    {
        public string mainRewardId;
        public string secondaryRewardId;

        public SMissionRewardsData(MissionReward main, MissionReward secondary)
        {
            mainRewardId = main.Safe()?.name;
            secondaryRewardId = secondary.Safe()?.name;
        }

        /// <summary>The saved reward of the category (main or secondary) among the mission's rewards.</summary>
        public bool TryGetReward(MissionSheet mission, out MissionReward reward, EMissionRewardCategory category = EMissionRewardCategory.Mission)
        {
            reward = null;
            if (mission == null) return false;
            string id = category == EMissionRewardCategory.Secondary ? secondaryRewardId : mainRewardId;
            foreach (MissionReward candidate in mission.GetRewards(category))
            {
                if (candidate != null && candidate.name == id) reward = candidate;
            }
            return reward != null;
        }
    }
}
