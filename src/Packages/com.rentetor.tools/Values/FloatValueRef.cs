/*
 * A float ValueReference field that holds either a constant or a FloatValue asset.
 */
using System;

namespace Values
{
    [Serializable]
    public class FloatValueRef : ValueReference<float, FloatValue>
    {
        public FloatValueRef(float value) : base(value)
        {
        }

        /// <summary>
        /// A null reference converts to 0.
        /// </summary>
        public static implicit operator float(FloatValueRef reference) => reference?.GetValue ?? 0f;
    }
}
