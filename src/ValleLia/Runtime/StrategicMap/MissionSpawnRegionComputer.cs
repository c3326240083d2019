namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A step of a region's spawn (its layout, its mission pool, its narrative mission...).</summary>
    public abstract class MissionSpawnRegionComputer : RentetorScriptableObject
    {
        public abstract void Compute(RegionMissionSpawnContext regionContext);
    }
}
