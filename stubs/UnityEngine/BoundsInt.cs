// Stand-in for Unity's BoundsInt (not the engine): an integer box, a position and a size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct BoundsInt
    {
        public Vector3Int position, size;
    }
}
