using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>A synchronised attack: the units in it (the one who triggered it first), and its turn.</summary>
    public struct SSync
    {
        public int turn;
        public List<string> attackers;
    }
}
