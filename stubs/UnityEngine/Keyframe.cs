// Stand-in for Unity's Keyframe (not the engine): a point of an AnimationCurve.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
    }
}
