namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>Where a mission is played: its rooms' and its music's look.</summary>
    public enum EBiome
    {
        DesertTown,
        DesertRuins,
        Jungle,
        City
    }
}
