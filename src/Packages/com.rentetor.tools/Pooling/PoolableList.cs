/*
 * Lends pooled Lists: the Pool overloads take a freed or new wrapper and hand out its list,
 * optionally filled with items. Dispose clears the list through Reset before the wrapper is
 * reused.
 */
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>A pooled List; see <see cref="PooledObject{TSelf,TValue}"/>.</summary>
    public sealed class PoolableList<T> : PooledObject<PoolableList<T>, List<T>>
    {
        public List<T> List => Value;

        public static PoolableList<T> Pool() => Take();

        public static PoolableList<T> Pool(out List<T> list)
        {
            PoolableList<T> pooled = Take();
            list = pooled.List;
            return pooled;
        }

        /// <summary>A pooled copy of <paramref name="items"/>.</summary>
        public static PoolableList<T> Pool(IEnumerable<T> items, out List<T> list)
        {
            PoolableList<T> pooled = Pool(out list);
            // A null items leaves the list empty. AddRange keeps the source order and any
            // duplicates.
            if (items != null) list.AddRange(items);
            return pooled;
        }

        protected override void Reset() => List.Clear();
    }
}
