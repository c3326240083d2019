/*
 * Looks up the localized text for one of a character's starting kits: the kit's index in the
 * starting configurations table selects an entry in the character's text list.
 */
using System.Collections.Generic;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A localized text for each of a character's starting kits, in the order of its kits.</summary>
    [CreateAssetMenu(fileName = "StartingKitTextTable", menuName = "ValleLia/Characters/StartingKitTextTable")]
    public class StartingKitTextTable : IdValueTable<CharacterSheet, List<LocalizedStringHandler>>
    {
        [SerializeField] private CharacterStartingConfigurationsTable _startConfiguration;

        public bool TryGetValue(CharacterSheet sheet, StartingKit kit, out LocalizedStringHandler text)
        {
            // Any failed step gives null and false: no sheet, a kit that is not found, no list, or
            // an index past the list's end (index 2 of a two-text list).
            text = sheet != null && _startConfiguration.TryGetStartingKitIndex(sheet, kit, out int index)
                && TryGetValue(sheet, out List<LocalizedStringHandler> texts) && index < texts.Count ? texts[index] : null;
            return text != null;
        }
    }
}
