using System;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>The saved form of what is an enemy's own in a mission: the map seed it was spawned with.</summary>
    [Serializable]
    public struct EnemyInstanceData
    {
        public int spawnSeed;

        public EnemyInstanceData(CharacterInstance unit, TacticMapGraph tacticMap)
        {
            spawnSeed = tacticMap.RoomSeeds.seed;
        }
    }
}
