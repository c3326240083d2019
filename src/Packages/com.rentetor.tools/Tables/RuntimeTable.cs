/*
 * Wraps a plain Dictionary on an asset so that runtime code can share one key-value table through
 * it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Rentetor.Tools.Tables
{
    /// <summary>A table filled while the game runs (not saved with the asset): maps its keys to values.</summary>
    public abstract class RuntimeTable<TKey, TValue> : RentetorScriptableObject, IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> _entries = new Dictionary<TKey, TValue>();

        public TValue this[TKey key]
        {
            // The getter throws KeyNotFoundException for a missing key; the setter adds the key or
            // overwrites its value.
            get => _entries[key];
            set => _entries[key] = value;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            // Null keys are turned away here because Dictionary rejects them with
            // ArgumentNullException; for value-type keys this test is always false.
            if (key == null)
            {
                value = default;
                return false;
            }

            return _entries.TryGetValue(key, out value);
        }

        public IEnumerable<TValue> Values => _entries.Values;

        public bool Remove(TKey key) => key != null && _entries.Remove(key);

        public void Clear() => _entries.Clear();

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
