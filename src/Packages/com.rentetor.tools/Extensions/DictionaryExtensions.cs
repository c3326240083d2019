using System.Collections.Generic;

namespace Rentetor
{
    public static class DictionaryExtensions
    {
        /// <summary>The key's value; default when there is none.</summary>
        public static TValue SafeGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary != null && key != null && dictionary.TryGetValue(key, out TValue value) ? value : default;

        public static bool SafeRemove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) => dictionary != null && key != null && dictionary.Remove(key);

        /// <summary>Sets each of <paramref name="entries"/> in the dictionary.</summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> entries)
        {
            foreach (KeyValuePair<TKey, TValue> entry in entries) dictionary[entry.Key] = entry.Value;
        }

        /// <summary>Adds <paramref name="value"/> to the key's count (0 when new); gives the new count.</summary>
        public static int AddInt<TKey>(this IDictionary<TKey, int> dictionary, TKey key, int value)
        {
            dictionary.TryGetValue(key, out int count);
            return dictionary[key] = count + value;
        }

        /// <summary>Sets the key's value, adding the key when new (does nothing on a null dictionary).</summary>
        public static void SafeAddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary != null) dictionary[key] = value;
        }
    }
}
