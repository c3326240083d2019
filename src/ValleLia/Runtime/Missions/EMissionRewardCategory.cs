namespace Rentetor.ValleLia.Missions
{
    /// <summary>What a mission's reward is given for: the main objective, the secondary one, or taken (a negative reward).</summary>
    public enum EMissionRewardCategory
    {
        Mission,
        Secondary,
        Negative
    }
}
