/*
 * Stores a dictionary as a list of key/value pairs, which is the form the inspector edits and
 * saves. Each lookup walks the list with the given comparer, or with the default comparer when
 * none is set. Entries stay in the order they were first added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>A dictionary kept as a serialized list of pairs (what the inspector edits), looked up by key.</summary>
    [Serializable]
    public class SerializedDictionary<TKey, TValue, TPair> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue> where TPair : Pair<TKey, TValue>, new()
    {
        [SerializeField] private List<TPair> _pairs = new List<TPair>();
        /// <summary>
        /// Not serialized, so it is null after loading, and lookups then use the default comparer.
        /// </summary>
        [NonSerialized] private IEqualityComparer<TKey> _comparer;

        public SerializedDictionary()
        {
        }

        public SerializedDictionary(IEqualityComparer<TKey> comparer) => _comparer = comparer;

        public SerializedDictionary(int capacity) : this(capacity, null)
        {
        }

        /// <summary>
        /// Only reserves list space; it adds no entries.
        /// </summary>
        public SerializedDictionary(int capacity, IEqualityComparer<TKey> comparer) : this(comparer) => _pairs.Capacity = capacity;

        public SerializedDictionary(IDictionary<TKey, TValue> dictionary) : this(dictionary, null)
        {
        }

        public SerializedDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) : this(comparer)
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                // Uses the replacing Add, so a later duplicate key overwrites the earlier value
                // instead of throwing.
                Add(pair.Key, pair.Value);
            }
        }

        public SerializedDictionary(IEnumerable<(TKey, TValue)> enumerable) : this(enumerable, null)
        {
        }

        public SerializedDictionary(IEnumerable<(TKey, TValue)> enumerable, IEqualityComparer<TKey> comparer) : this(comparer)
        {
            foreach ((TKey key, TValue value) in enumerable)
            {
                Add(key, value);
            }
        }

        /// <summary>
        /// Returns null for a null key, so ContainsKey and TryGetValue report no match, and null
        /// pairs in the list are skipped. The search is linear, so lookup time grows with Count.
        /// </summary>
        private TPair Find(TKey key) => key == null ? null : _pairs.Find(p => p != null && (_comparer ?? EqualityComparer<TKey>.Default).Equals(p.key, key));

        public int Count => _pairs.Count;

        public TValue this[TKey key]
        {
            get => TryGetValue(key, out TValue value) ? value : throw new KeyNotFoundException(key?.ToString());
            // Setting through the indexer adds the key, or replaces the value when the key is
            // already present.
            set => Add(key, value);
        }

        /// <summary>
        /// ConvertAll returns fresh lists in pair order, so changing them leaves the dictionary
        /// unchanged.
        /// </summary>
        public ICollection<TKey> Keys => _pairs.ConvertAll(p => p.key);
        public ICollection<TValue> Values => _pairs.ConvertAll(p => p.value);
        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => Keys;
        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => Values;
        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly => false;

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

        /// <summary>
        /// Removes the pair found for the key.
        /// </summary>
        public bool Remove(TKey key) => _pairs.Remove(Find(key));

        public void Clear() => _pairs.Clear();

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // Matches only when the key is present and its value equals the item's value under the
            // default comparer.
            return TryGetValue(item.Key, out TValue value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
        {
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                array[index++] = pair;
            }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes the entry only when both the key and the value match.
            return ((ICollection<KeyValuePair<TKey, TValue>>)this).Contains(item) && Remove(item.Key);
        }

        public IEnumerable<TKey> GetKeysWithValue(TValue value)
        {
            // Returns the keys in list order. The result is an empty list when no pair holds the
            // value.
            return _pairs.FindAll(p => EqualityComparer<TValue>.Default.Equals(p.value, value)).ConvertAll(p => p.key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Yields the pairs in list order, the same order the inspector shows.
            foreach (TPair pair in _pairs)
            {
                yield return new KeyValuePair<TKey, TValue>(pair.key, pair.value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
