using System;
using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>The saved form of the provocations under way.</summary>
    [Serializable]
    public struct ProvocationData
    {
        [Serializable]
        public struct Entry
        {
            public string unitId;
            public string provokerId;
        }

        public List<Entry> provoked;
    }
}
