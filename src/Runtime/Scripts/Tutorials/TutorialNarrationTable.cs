/*
 * Maps tutorials to localized narration text. TryGetEntry returns false with a null entry for a
 * null tutorial, and otherwise reports whether the dictionary holds an entry.
 */
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Generic;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    public class TutorialNarrationTable : RentetorScriptableObject
    {
        [SerializeField] 
        private SerializedDictionary<Tutorial, LocalizedStringHandler> _entries;

        public bool TryGetEntry(Tutorial tutorial, out LocalizedStringHandler entry)
        {
            // Checked first so a null tutorial never reaches the dictionary lookup.
            if (tutorial.IsNull())
            {
                entry = null;
                return false;
            }
            return _entries.TryGetValue(tutorial, out entry);
        }
    }
}
