using System.Collections.Generic;

namespace Rentetor
{
    public static class DictionaryExtensions
    {
        /// <summary>The key's value; default when there is none.</summary>
        public static TValue SafeGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary != null && key != null && dictionary.TryGetValue(key, out TValue value) ? value : default;

        public static bool SafeRemove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) => dictionary != null && key != null && dictionary.Remove(key);

        /// <summary>Sets the key's value, adding the key when new (does nothing on a null dictionary).</summary>
        public static void SafeAddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary != null) dictionary[key] = value;
        }
    }
}
