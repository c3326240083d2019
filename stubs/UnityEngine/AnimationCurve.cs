// Stand-in for Unity's AnimationCurve (not the engine): its keys joined by straight lines (Unity's tangents are not kept).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        /// <summary>The value at <paramref name="time"/>: the keys' values joined linearly; the time itself with no key.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return time;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            }
            return keys[keys.Length - 1].value;
        }
    }
}
