using Rentetor.ValleLia.TacticMap;

namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>Decides, room by room as the tactic map is built, whether a prisoner (POW) spawns.</summary>
    public abstract class PrisonerSpawnComputer : RentetorScriptableObject
    {
        public abstract int MaxRemainingPOWs(TacticMapGraph graph);

        public abstract bool CanSpawnPOW(TacticMapGraph graph);

        /// <summary>Called for a room where no prisoner spawned.</summary>
        public abstract void NoSpawns(TacticMapGraph graph);
    }
}
