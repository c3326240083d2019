using System.Collections.Generic;
using Rentetor.Tools;

namespace Rentetor
{
    public static class PoolExtensions
    {
        /// <summary>A pooled copy of the items, to iterate while the source may change; dispose it to give it back.</summary>
        public static PoolableList<T> Pool<T>(this IEnumerable<T> items, out List<T> copy) => PoolableList<T>.Pool(items, out copy);
    }
}
