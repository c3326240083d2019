/*
 * Lends pooled HashSets: Pool takes a freed or new wrapper and hands out its set, and Reset clears
 * the set when Dispose returns it.
 */
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>A pooled HashSet; see <see cref="PooledObject{TSelf,TValue}"/>.</summary>
    public sealed class PoolableHashSet<T> : PooledObject<PoolableHashSet<T>, HashSet<T>>
    {
        public static PoolableHashSet<T> Pool(out HashSet<T> set)
        {
            PoolableHashSet<T> pooled = Take();
            set = pooled.Value;
            return pooled;
        }

        protected override void Reset() => Value.Clear();
    }
}
