// Stand-in for Unity's Quaternion (not the engine): a plain value; rotations are not composed by the stand-in.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }
}
