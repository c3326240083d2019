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

        public MissionPathEntry()
        {
        }

        public MissionPathEntry(string roomId, string poolId, EDirection direction, int turnOfReveal, bool removed, int revealedFromRoomIndex, Vector3 disjointedOffset)
        {
            this.roomId = roomId;
            this.poolId = poolId;
            this.direction = direction;
            this.turnOfReveal = turnOfReveal;
            this.removed = removed;
            this.revealedFromRoomIndex = revealedFromRoomIndex;
            this.disjointedOffset = disjointedOffset;
        }

        /// <summary>Opens the passage on <paramref name="side"/> towards a room of <paramref name="toPool"/>.</summary>
        public void AddTransition(EDirection side, string toPool) => unlockedTransitions[side] = toPool;
    }
}
