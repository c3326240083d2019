using System;
using System.Collections.Generic;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// Percentages applied to the weight of the abilities a level up offers, by the level they need (the last one goes on).
    /// </summary>
    [Serializable]
    public class WeightModifierPerLevel
    {
        public List<int> percentPerLevel = new List<int>();

        public int GetWeight(int level, int weight)
        {
            if (percentPerLevel.Count == 0)
            {
                return weight;
            }

            int index = Math.Clamp(level - 1, 0, percentPerLevel.Count - 1);
            return weight * percentPerLevel[index] / 100;
        }

        /// <summary>The weight of a draw at <paramref name="level"/>: its percentage.</summary>
        public int GetLevelWeight(int level) => GetWeight(level, 100);
    }
}
