using System;
using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>The saved form of <see cref="UnitsTrackedData"/>: the turn each fallen unit fell.</summary>
    [Serializable]
    public struct ExtraUnitsData
    {
        [Serializable]
        public struct Death
        {
            public string unitId;
            public int turn;
        }

        public List<Death> deaths;
    }
}
