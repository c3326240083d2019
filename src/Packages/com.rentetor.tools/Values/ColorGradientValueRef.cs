/*
 * A gradient ValueReference field that holds either a constant gradient or a ColorGradientValue
 * asset.
 */
using System;
using UnityEngine;

namespace Values
{
    [Serializable]
    public class ColorGradientValueRef : ValueReference<Gradient, ColorGradientValue>
    {
        public ColorGradientValueRef(Gradient value) : base(value)
        {
        }
    }
}
