using System;
using UnityEngine;

namespace Values
{
    [Serializable]
    public class CurveValueRef : ValueReference<AnimationCurve, CurveValue>
    {
        /// <summary>A curve with no key: its value is the time itself.</summary>
        public CurveValueRef() : base(new AnimationCurve())
        {
        }

        public static implicit operator AnimationCurve(CurveValueRef reference) => reference?.GetValue;
    }
}
