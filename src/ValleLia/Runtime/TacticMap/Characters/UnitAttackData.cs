using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>An attack a unit made: its weapon, whether a special action or a synchronised one, what it hit and killed (in all, and by the attacker alone).</summary>
    public class UnitAttackData
    {
        public string weaponId;
        public bool specialAction;
        public bool synchronization;
        public int totalDamage;
        public int totalDamageSelf;
        public int enemiesHit;
        public int enemiesHitSelf;
        public int enemiesKilled;
        public int enemiesKilledSelf;
        public readonly List<SDamage> damages = new List<SDamage>();
    }
}
