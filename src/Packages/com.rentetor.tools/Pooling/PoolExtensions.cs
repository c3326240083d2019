using System;
using System.Collections.Generic;
using Rentetor.Tools;

namespace Rentetor
{
    public static class PoolExtensions
    {
        /// <summary>A pooled copy of the items, to iterate while the source may change; dispose it to give it back.</summary>
        public static PoolableList<T> Pool<T>(this IEnumerable<T> items, out List<T> copy) => PoolableList<T>.Pool(items, out copy);

        public static PoolableList<T> Pool<T>(this IEnumerable<T> items) => PoolableList<T>.Pool(items, out _);

        /// <summary>A pooled set of the items.</summary>
        public static PoolableHashSet<T> PoolHash<T>(this IEnumerable<T> items, out HashSet<T> set)
        {
            PoolableHashSet<T> pool = PoolableHashSet<T>.Pool(out set);
            set.UnionWith(items);
            return pool;
        }

        /// <summary>A pooled list of the items' ids.</summary>
        public static PoolableList<string> PoolIds<T>(this IEnumerable<T> items, out List<string> ids) where T : IUniqueId
        {
            PoolableList<string> pool = PoolableList<string>.Pool(out ids);
            foreach (T item in items) ids.Add(item.UniqueId);
            return pool;
        }

        /// <summary>Gives each item back to its pool, then empties the list.</summary>
        public static void FreeAndClear<T>(this List<T> items) where T : IDisposable
        {
            foreach (T item in items) item?.Dispose();
            items.Clear();
        }

        /// <summary>Gives each item back to the pool of its type; the list keeps them until it is cleared.</summary>
        public static void Free<T>(this List<T> items) where T : class, new()
        {
            foreach (T item in items) StaticPooler<T>.Free(item);
        }

        /// <summary>Gives the object back to its pool when there is one; null, to clear the field that held it.</summary>
        public static T TryDispose<T>(this T item) where T : class, IDisposable
        {
            item?.Dispose();
            return null;
        }

        /// <summary>Gives the items, then the list, back to their pools.</summary>
        public static void FreeItemsAndList<T>(this PoolableList<T> pool) where T : IDisposable
        {
            pool.List.FreeAndClear();
            pool.Dispose();
        }
    }
}
