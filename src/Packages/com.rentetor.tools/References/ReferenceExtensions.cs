/*
 * Null-tolerant helpers for Reference<T> assets: a missing reference reads as default and ignores
 * writes.
 */
using Rentetor.Tools.References;

namespace Rentetor
{
    public static class ReferenceExtensions
    {
        public static T SafeGetObject<T>(this Reference<T> reference) => reference != null ? reference.Object : default;

        /// <summary>The object held, let go of (the reference is emptied).</summary>
        public static T SafePopObject<T>(this Reference<T> reference)
        {
            T value = reference.SafeGetObject();
            // The object is read before Reset, because Reset sets the default and calls the
            // listeners; the caller gets the old object back.
            if (reference != null) reference.Reset();
            return value;
        }

        public static void SafeSetObject<T>(this Reference<T> reference, T value)
        {
            if (reference != null) reference.SetObject(value);
        }
    }
}
