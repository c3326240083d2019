namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>The map's spawn under way: its seeded random and the missions picked so far.</summary>
    public class MissionSpawnContext
    {
        public MissionSpawnContext(int seed)
        {
            Random = new System.Random(seed);
            PickedMissions = new PickedMissions(Random);
        }

        public System.Random Random { get; }
        public PickedMissions PickedMissions { get; }
        public SSimulationSpawnContext? SimulationSpawnContext { get; set; }
    }
}
