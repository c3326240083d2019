using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>A dictionary kept as a serialized list of pairs (what the inspector edits), looked up by key.</summary>
    [Serializable]
    public class SerializedDictionary<TKey, TValue, TPair> : IReadOnlyDictionary<TKey, TValue> where TPair : Pair<TKey, TValue>, new()
    {
        [SerializeField] private List<TPair> _pairs = new List<TPair>();

        public SerializedDictionary()
        {
        }

        public SerializedDictionary(IDictionary<TKey, TValue> dictionary)
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                Add(pair.Key, pair.Value);
            }
        }

        private TPair Find(TKey key) => key == null ? null : _pairs.Find(p => p != null && EqualityComparer<TKey>.Default.Equals(p.key, key));

        public int Count => _pairs.Count;
        public TValue this[TKey key] => TryGetValue(key, out TValue value) ? value : throw new KeyNotFoundException(key?.ToString());
        public IEnumerable<TKey> Keys => _pairs.ConvertAll(p => p.key);
        public IEnumerable<TValue> Values => _pairs.ConvertAll(p => p.value);

        public bool ContainsKey(TKey key) => Find(key) != null;

        public bool TryGetValue(TKey key, out TValue value)
        {
            TPair pair = Find(key);
            value = pair != null ? pair.value : default;
            return pair != null;
        }

        /// <summary>Adds the entry, or replaces the value of that key.</summary>
        public void Add(TKey key, TValue value)
        {
            TPair pair = Find(key);
            if (pair == null)
            {
                _pairs.Add(pair = new TPair { key = key });
            }
            pair.value = value;
        }

        public IEnumerable<TKey> GetKeysWithValue(TValue value)
        {
            return _pairs.FindAll(p => EqualityComparer<TValue>.Default.Equals(p.value, value)).ConvertAll(p => p.key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (TPair pair in _pairs)
            {
                yield return new KeyValuePair<TKey, TValue>(pair.key, pair.value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
