namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A step of the map's spawn run once every region's missions are placed (reward overrides...).</summary>
    public abstract class MissionSpawnComputer : RentetorScriptableObject
    {
        protected abstract void Compute(MissionSpawnContext context);

        internal void Run(MissionSpawnContext context) => Compute(context);
    }
}
