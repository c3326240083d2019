// Stand-in for Unity's BoundsInt (not the engine): an integer box, a position and a size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct BoundsInt
    {
        public Vector3Int position, size;

        public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }

        public Vector3Int min => position;
        public Vector3Int max => position + size;
    }
}
