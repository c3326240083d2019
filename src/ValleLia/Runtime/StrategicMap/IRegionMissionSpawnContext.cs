namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>What a region's spawn computers keep for the region while its missions are spawned (its layout, its narrative nodes...).</summary>
    public interface IRegionMissionSpawnContext
    {
    }
}
