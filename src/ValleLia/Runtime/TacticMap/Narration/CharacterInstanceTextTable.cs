/*
 * Maps each character sheet to its list of localized lines and draws one at random for a given
 * unit, reporting whether a line was found.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables.Generic;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Narration
{
    /// <summary>A reaction's lines, by the character that speaks them.</summary>
    [CreateAssetMenu(fileName = "CharacterInstanceTextTable", menuName = "ValleLia/TacticMap/Narration/CharacterInstanceTextTable")]
    public class CharacterInstanceTextTable : IdValueTable<CharacterSheet, List<LocalizedStringHandler>>
    {
        /// <summary>One of <paramref name="unit"/>'s lines, drawn at random.</summary>
        public bool TryGetLine(CharacterInstance unit, out LocalizedStringHandler line)
        {
            // A null unit, a sheet missing from the table, or an empty list all leave the line
            // null.
            line = unit != null && TryGetValue(unit.Sheet, out List<LocalizedStringHandler> lines) && !lines.IsNullOrEmpty() ? lines.Random() : null;
            // Success is judged by the drawn line itself, so a null entry picked from the list
            // also gives false.
            return line != null;
        }
    }
}
