using System;
using System.Collections.Generic;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// The abilities a character can learn at each level, when level ups don't use pools.
    /// </summary>
    [Serializable]
    public class AbilityTree
    {
        [Serializable]
        public class Level
        {
            public int level;
            public List<Ability> abilities = new List<Ability>();
        }

        public List<Level> levels = new List<Level>();

        public int LevelMax
        {
            get
            {
                int max = 0;
                foreach (Level level in levels)
                {
                    max = Math.Max(max, level.level);
                }

                return max;
            }
        }

        /// <summary>Adds the abilities of <paramref name="level"/>.</summary>
        public void FillAbilities(int level, List<Ability> abilities)
        {
            levels.FindAll(l => l.level == level).ForEach(l => abilities.AddRange(l.abilities));
        }

        /// <summary>Adds the abilities of every level.</summary>
        public void FillAllAbilities(List<Ability> abilities)
        {
            levels.ForEach(l => abilities.AddRange(l.abilities));
        }
    }
}
