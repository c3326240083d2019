using System;

namespace Rentetor.Tools
{
    /// <summary>Gives objects back to their <see cref="StaticPooler{T}"/> without naming the type.</summary>
    public static class StaticPooler
    {
        public static void Free<T>(T item) where T : class, new() => StaticPooler<T>.Free(item);

        /// <summary>Frees <paramref name="item"/> into the pool of its runtime type.</summary>
        public static void FreeAsRuntimeType(object item)
        {
            if (item != null)
            {
                typeof(StaticPooler<>).MakeGenericType(item.GetType()).GetMethod(nameof(Free)).Invoke(null, new[] { item });
            }
        }
    }
}
