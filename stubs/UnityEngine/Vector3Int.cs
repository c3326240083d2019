// Stand-in for Unity's Vector3Int (not the engine): a plain 3D int vector.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3Int
    {
        public int x, y, z;

        public Vector3Int(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3Int operator +(Vector3Int a, Vector3Int b) => new Vector3Int(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3Int operator /(Vector3Int a, int d) => new Vector3Int(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x}, {y}, {z})";
    }
}
