using System;

namespace Values
{
    [Serializable]
    public class IntValueRef : ValueReference<int, IntValue>
    {
        public IntValueRef(int value) : base(value)
        {
        }
    }
}
