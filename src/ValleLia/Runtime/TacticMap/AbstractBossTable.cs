using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>Base of the tables of a boss's phases; saves the boss of the map.</summary>
    public abstract class AbstractBossTable : RentetorScriptableObject
    {
        public abstract BossData Save(TacticMapGraph tacticMap, BossInstance boss);
    }
}
