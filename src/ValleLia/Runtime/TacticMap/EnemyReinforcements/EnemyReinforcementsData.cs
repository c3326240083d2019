using System;

namespace Rentetor.ValleLia.TacticMap.EnemyReinforcements
{
    /// <summary>The saved form of the enemy reinforcements: the waves already come and the turns before the next.</summary>
    [Serializable]
    public struct EnemyReinforcementsData
    {
        public int wavesSpawned;
        public int turnsBeforeNextWave;
    }
}
