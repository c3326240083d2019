using System.Collections.Generic;

namespace Rentetor
{
    public static class DictionaryExtensions
    {
        /// <summary>Sets the key's value, adding the key when new (does nothing on a null dictionary).</summary>
        public static void SafeAddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary != null) dictionary[key] = value;
        }
    }
}
