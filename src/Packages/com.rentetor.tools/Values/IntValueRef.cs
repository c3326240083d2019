/*
 * An int ValueReference field that holds either a constant or an IntValue asset.
 */
using System;
using Rentetor;

namespace Values
{
    [Serializable]
    public class IntValueRef : ValueReference<int, IntValue>
    {
        public IntValueRef(int value) : base(value)
        {
        }

        /// <summary>
        /// A null reference converts to 0.
        /// </summary>
        public static implicit operator int(IntValueRef value) => value.SafeGetOrDefault();
    }
}
