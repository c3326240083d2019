/*
 * Null-tolerant helpers for Value<T> assets and ValueReference fields; they return defaults and
 * skip writes when the target is missing.
 */
using Values;

namespace Rentetor
{
    public static class ValueExtensions
    {
        public static T SafeGetValue<T>(this Value<T> value) => value != null ? value.GetValue : default;

        public static void SafeSet<T>(this Value<T> value, T newValue) => value?.SetValue(newValue);

        /// <summary>Sets the value only when it differs from the one held.</summary>
        public static void SafeSetIfValueChanged<T>(this Value<T> value, T newValue)
        {
            // Compares with EqualityComparer<T>.Default, so setting 2 on a value that already
            // holds 2 calls no listeners.
            if (value != null && !System.Collections.Generic.EqualityComparer<T>.Default.Equals(value.GetValue, newValue)) value.SetValue(newValue);
        }

        public static T SafeGetOrDefault<T, TValue>(this ValueReference<T, TValue> reference, T defaultValue = default) where TValue : Value<T>
        {
            // Reads through GetValue, so an assigned shared asset wins over the constant.
            return reference != null ? reference.GetValue : defaultValue;
        }
    }
}
