using System;
using System.Collections.Generic;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// The starting kits a character can pick from.
    /// </summary>
    [Serializable]
    public class CharacterStartingConfiguration
    {
        public CharacterSheet character;
        public List<StartingKit> kits = new List<StartingKit>();
    }
}
