namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The ids of the units' animations played by abilities.</summary>
    public static class AbilityAnimations
    {
        public const string AttackKnife = "AttackKnife";
    }
}
