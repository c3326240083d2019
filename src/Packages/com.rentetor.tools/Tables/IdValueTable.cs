/*
 * Maps key assets to values through a serialized dictionary and looks values up by key object or
 * by string id. The id lookup walks every pair and compares each key's id, which comes from
 * IUniqueId when the key has one and otherwise from its asset name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Tables.Generic
{
    /// <summary>A table mapping assets to values, looked up by the asset or by its id (its UniqueId, else its name).</summary>
    public abstract class IdValueTable<TKey, TValue> : RentetorScriptableObject, IEnumerable<KeyValuePair<TKey, TValue>> where TKey : UnityEngine.Object
    {
        [SerializeField] private SerializedDictionary<TKey, TValue, Pair<TKey, TValue>> _entries = new SerializedDictionary<TKey, TValue, Pair<TKey, TValue>>();

        private static string IdOf(TKey key) => key is IUniqueId unique ? unique.UniqueId : key.name;

        public bool TryGetValue(TKey key, out TValue value) => _entries.TryGetValue(key, out value);

        /// <summary>
        /// Returns the first pair met in enumeration whose id matches. Null keys are skipped, and
        /// when nothing matches the value is default and the result is false.
        /// </summary>
        public bool TryGetValue(string id, out TValue value)
        {
            foreach (KeyValuePair<TKey, TValue> pair in _entries)
            {
                if (pair.Key != null && IdOf(pair.Key) == id)
                {
                    value = pair.Value;
                    return true;
                }
            }
            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
