namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// How an ability stands in its dependency chain. A chain's grades replace one another: learning the next grade removes
    /// the lower one, under each name the game reads (NextLevel, MAJOR, Chained, Replace).
    /// </summary>
    public enum EChainType
    {
        /// <summary>In no chain.</summary>
        Single = 0,
        /// <summary>A grade of a chain: the next grade replaces the lower one.</summary>
        NextLevel = 1,
        MAJOR = NextLevel,
        Chained = NextLevel,
        Replace = NextLevel,
        /// <summary>An ability a weapon mod gives.</summary>
        Attack = 2,
    }
}
