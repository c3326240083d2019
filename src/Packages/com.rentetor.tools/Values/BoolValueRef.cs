using System;

namespace Values
{
    [Serializable]
    public class BoolValueRef : ValueReference<bool, BoolValue>
    {
        public BoolValueRef(bool value) : base(value)
        {
        }
    }
}
