using Rentetor.Tools.References;

namespace Rentetor
{
    public static class ReferenceExtensions
    {
        public static T SafeGetObject<T>(this Reference<T> reference) => reference != null ? reference.Object : default;

        public static void SafeSetObject<T>(this Reference<T> reference, T value)
        {
            if (reference != null) reference.SetObject(value);
        }
    }
}
