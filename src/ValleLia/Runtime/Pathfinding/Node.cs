using UnityEngine;

namespace Rentetor.ValleLia.Pathfinding
{
    /// <summary>A tile of the tactic map's grid: its coordinates and the world position of its center.</summary>
    public class Node
    {
        public Vector3Int Coordinates { get; }
        public Vector3 Position { get; }

        public Node(Vector3Int coordinates, Vector3 position)
        {
            Coordinates = coordinates;
            Position = position;
        }

        /// <summary>The direction towards <paramref name="other"/> along the axis it is furthest on (None on the same tile).</summary>
        public EDirection DirectionToNotAligned(Node other)
        {
            int dx = other.Coordinates.x - Coordinates.x, dy = other.Coordinates.y - Coordinates.y;
            if (dx == 0 && dy == 0) return EDirection.None;
            if (Mathf.Abs(dx) >= Mathf.Abs(dy)) return dx > 0 ? EDirection.Right : EDirection.Left;
            return dy > 0 ? EDirection.Up : EDirection.Down;
        }

        public override string ToString() => Coordinates.ToString();
    }
}
