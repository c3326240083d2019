using System;
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>
    /// A collection lent by a static pool for a scope: taken with Pool(...), given back emptied by Dispose
    /// (a using block), then lent again instead of allocating a new one.
    /// </summary>
    public abstract class PooledObject<TSelf, TValue> : IDisposable
        where TSelf : PooledObject<TSelf, TValue>, new()
        where TValue : new()
    {
        private static readonly Stack<TSelf> FreeItems = new Stack<TSelf>();

        private bool _released;

        protected TValue Value { get; } = new TValue();

        protected static TSelf Take()
        {
            TSelf pooled = FreeItems.Count > 0 ? FreeItems.Pop() : new TSelf();
            pooled._released = false;
            return pooled;
        }

        /// <summary>Empties the value before it goes back to the pool.</summary>
        protected abstract void Reset();

        public void Dispose()
        {
            if (_released) return;
            _released = true;
            Reset();
            FreeItems.Push((TSelf)this);
        }

        /// <summary>Gives it back to the pool (as Dispose).</summary>
        public void Free() => Dispose();
    }
}
