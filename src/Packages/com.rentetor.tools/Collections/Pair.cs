using System;

namespace Rentetor.Tools
{
    /// <summary>One serialized entry of a <see cref="SerializedDictionary{TKey,TValue,TPair}"/>.</summary>
    [Serializable]
    public class Pair<TKey, TValue>
    {
        public TKey key;
        public TValue value;
    }
}
