using System;
using System.Collections.Generic;
using Values;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A list of characters given as a constant or as a shared list asset.</summary>
    [Serializable]
    public class CharacterListValueRef : ValueReference<List<CharacterSheet>, ListValue<CharacterSheet>>
    {
        public CharacterListValueRef(List<CharacterSheet> value) : base(value)
        {
        }
    }
}
