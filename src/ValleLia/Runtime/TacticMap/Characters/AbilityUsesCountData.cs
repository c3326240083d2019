using System;
using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>
    /// The saved form of AbilityUsesCount: the ids of the strategic assets spent, one per use.
    /// </summary>
    [Serializable]
    public class AbilityUsesCountData
    {
        public List<string> strategicAssets = new List<string>();
    }
}
