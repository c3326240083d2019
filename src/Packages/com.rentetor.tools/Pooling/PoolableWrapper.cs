using System;
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>A pooled holder of one value, for a routine to hand back what it made (a spawned unit...); emptied when given back.</summary>
    public sealed class PoolableWrapper<T> : IDisposable
    {
        private static readonly Stack<PoolableWrapper<T>> Free = new Stack<PoolableWrapper<T>>();

        public T value;

        public static PoolableWrapper<T> Pool() => Free.Count > 0 ? Free.Pop() : new PoolableWrapper<T>();

        public static implicit operator T(PoolableWrapper<T> wrapper) => wrapper.value;

        public void Dispose()
        {
            value = default;
            Free.Push(this);
        }
    }
}
