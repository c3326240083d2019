using System.Collections.Generic;
using Rentetor.ValleLia.Pathfinding;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A room revealed on the mission's path: which room, from which pool, entered from which side, and the passages it opened.</summary>
    public class MissionPathEntry
    {
        public string roomId;
        public string poolId;
        public EDirection direction;
        public int turnOfReveal;
        public bool removed;
        public int revealedFromRoomIndex;
        public Vector3 disjointedOffset;
        public Dictionary<EDirection, string> unlockedTransitions = new Dictionary<EDirection, string>();
    }
}
