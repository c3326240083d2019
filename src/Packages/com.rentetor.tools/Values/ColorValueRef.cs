/*
 * A Color ValueReference field that holds either a constant or a ColorValue asset.
 */
using System;
using Rentetor;
using UnityEngine;

namespace Values
{
    [Serializable]
    public class ColorValueRef : ValueReference<Color, ColorValue>
    {
        public ColorValueRef(Color value) : base(value)
        {
        }

        /// <summary>
        /// A null reference converts to white rather than to the default clear black.
        /// </summary>
        public static implicit operator Color(ColorValueRef value) => value.SafeGetOrDefault(Color.white);
    }
}
