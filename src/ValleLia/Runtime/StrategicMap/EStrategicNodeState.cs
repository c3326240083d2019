using System;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>Where a node of the strategic map stands: locked, one the player may pick now, freed by a tester, or visited.</summary>
    [Flags]
    public enum EStrategicNodeState
    {
        None = 0,
        Locked = 1,
        Selectable = 2,
        Free = 4,
        Visited = 8
    }
}
