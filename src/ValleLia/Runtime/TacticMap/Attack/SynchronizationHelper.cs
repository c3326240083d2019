using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>The units whose synchronised attack was broken this mission.</summary>
    public static class SynchronizationHelper
    {
        private static readonly HashSet<CharacterInstance> Desynchronized = new HashSet<CharacterInstance>();

        public static void ClearDesynchronized() => Desynchronized.Clear();
    }
}
