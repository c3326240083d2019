/*
 * A bool ValueReference field that holds either a constant or a BoolValue asset.
 */
using System;
using Rentetor;

namespace Values
{
    [Serializable]
    public class BoolValueRef : ValueReference<bool, BoolValue>
    {
        public BoolValueRef(bool value) : base(value)
        {
        }

        /// <summary>
        /// A null reference converts to false.
        /// </summary>
        public static implicit operator bool(BoolValueRef value) => value.SafeGetOrDefault();
    }
}
