/*
 * Adds the abilities granted at the picked difficulty to a pooled list that the caller receives
 * through out. With no picked difficulty or no matching settings, nothing is added.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Abilities;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>The abilities each player character gets at the picked difficulty (given when the team is selected).</summary>
    [CreateAssetMenu(fileName = "PlayerDifficultyTable", menuName = "ValleLia/Difficulty/PlayerDifficultyTable")]
    public class PlayerDifficultyTable : DifficultyTable<PlayerDifficultyTable.Settings>
    {
        public PoolableList<Ability> PoolAbilities(out List<Ability> abilities)
        {
            PoolableList<Ability> pool = PoolableList<Ability>.Pool(out abilities);
            if (TryGetSettings(out Settings settings))
            {
                // Null slots in the settings' list are filtered out before adding.
                abilities.AddRange(settings.abilities.FindAll(a => a != null));
            }
            return pool;
        }

        [Serializable]
        public class Settings : GameplayDifficultySettings
        {
            public List<Ability> abilities = new List<Ability>();
        }
    }
}
