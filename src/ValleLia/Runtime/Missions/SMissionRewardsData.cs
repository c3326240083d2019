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
    }
}
