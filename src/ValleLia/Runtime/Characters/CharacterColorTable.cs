using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>The color of each character.</summary>
    [CreateAssetMenu(fileName = "CharacterColorTable", menuName = "ValleLia/Characters/CharacterColorTable")]
    public class CharacterColorTable : IdValueTable<CharacterSheet, Color>
    { }
}
