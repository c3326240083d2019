using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A text of each character (its nickname, its role...).</summary>
    [CreateAssetMenu(fileName = "CharacterTextTable", menuName = "ValleLia/Characters/CharacterTextTable")]
    public class CharacterTextTable : IdValueTable<CharacterSheet, string>
    {
        public bool TryGetText(CharacterSheet sheet, out string text) => TryGetValue(sheet, out text);
    }
}
