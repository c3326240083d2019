using System;

namespace Rentetor.Tools.Generic
{
    /// <summary>A <see cref="SerializedDictionary{TKey,TValue,TPair}"/> with plain pairs.</summary>
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : SerializedDictionary<TKey, TValue, Pair<TKey, TValue>>
    {
    }
}
