namespace Rentetor.ValleLia.Missions
{
    /// <summary>What a mission's reward is given for: the main objective, the secondary one, or taken (a negative reward).</summary>
    public enum EMissionRewardCategory
    {
        Mission,
        Secondary,
        Negative,
        /// <summary>The main objective's (the combat's) reward, under the names the game reads.</summary>
        Combat = Mission,
        FirstReward = Mission,
        /// <summary>The secondary objective's (the trade's) reward, under the names the game reads.</summary>
        Trade = Secondary,
        SecondReward = Secondary
    }
}
