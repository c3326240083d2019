/*
 * Lends Dictionary instances from the static pool of PooledObject. The Pool overloads take a freed
 * wrapper or a new one and hand out its dictionary, optionally filled from a source. Dispose
 * clears it through Reset before it is stacked for reuse.
 */
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>A pooled Dictionary; see <see cref="PooledObject{TSelf,TValue}"/>.</summary>
    public sealed class PoolableDictionary<TKey, TValue> : PooledObject<PoolableDictionary<TKey, TValue>, Dictionary<TKey, TValue>>
    {
        public Dictionary<TKey, TValue> Dictionary => Value;

        public static PoolableDictionary<TKey, TValue> Pool() => Take();

        public static PoolableDictionary<TKey, TValue> Pool(out Dictionary<TKey, TValue> dictionary)
        {
            PoolableDictionary<TKey, TValue> pooled = Take();
            dictionary = pooled.Dictionary;
            return pooled;
        }

        /// <summary>A pooled copy of <paramref name="source"/>.</summary>
        public static PoolableDictionary<TKey, TValue> Pool(IDictionary<TKey, TValue> source, out Dictionary<TKey, TValue> dictionary)
        {
            PoolableDictionary<TKey, TValue> pooled = Pool(out dictionary);
            if (source != null)
            {
                // Uses indexer assignment rather than Add, so a key repeated by the source
                // overwrites instead of throwing. A null source leaves the dictionary empty.
                foreach (KeyValuePair<TKey, TValue> pair in source) dictionary[pair.Key] = pair.Value;
            }
            return pooled;
        }

        protected override void Reset() => Dictionary.Clear();
    }
}
