using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A localized text for each character (its name, its description...).</summary>
    [CreateAssetMenu(fileName = "CharacterLocalizedTextTable", menuName = "ValleLia/Characters/CharacterLocalizedTextTable")]
    public class CharacterLocalizedTextTable : IdValueTable<CharacterSheet, LocalizedStringHandler>
    { }
}
