using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Weapons;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// The abilities and weapons a character can start a run with.
    /// </summary>
    [Serializable]
    public class StartingKit
    {
        public string kitName;
        public string DisplayName => kitName;
        public List<Ability> abilities = new List<Ability>();
        public List<WeaponSheet> weapons = new List<WeaponSheet>();
    }
}
