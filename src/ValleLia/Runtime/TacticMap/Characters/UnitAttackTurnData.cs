using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>A unit's attacks in a turn, and the enemies they hit (each once).</summary>
    public class UnitAttackTurnData
    {
        public string unit;
        public int turn;
        public readonly List<UnitAttackData> attacks = new List<UnitAttackData>();
        public readonly List<string> enemiesHitDistinct = new List<string>();
    }
}
