/*
 * Lends pooled StringBuilders: Pool takes a freed or new wrapper and hands out its builder, and
 * Reset clears the builder's text when Dispose returns it to the pool.
 */
using System.Text;

namespace Rentetor.Tools
{
    /// <summary>A pooled StringBuilder; see <see cref="PooledObject{TSelf,TValue}"/>.</summary>
    public sealed class PoolableStringBuilder : PooledObject<PoolableStringBuilder, StringBuilder>
    {
        public static PoolableStringBuilder Pool(out StringBuilder builder)
        {
            PoolableStringBuilder pooled = Take();
            builder = pooled.Value;
            return pooled;
        }

        protected override void Reset() => Value.Clear();
    }
}
