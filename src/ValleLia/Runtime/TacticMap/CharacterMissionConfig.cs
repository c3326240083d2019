using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Characters;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A unit that goes into a mission: its character, abilities and weapons; for a mission under way, its saved state.
    /// </summary>
    [Serializable]
    public class CharacterMissionConfig
    {
        public CharacterSheet character;
        public List<Ability> abilities = new List<Ability>();
        public List<WeaponMissionConfig> weapons = new List<WeaponMissionConfig>();
        public CharacterInstanceData instanceData;
        public EnemyInstanceData enemyData;
    }
}
