using System;
using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>A value shown (a kit index, a region index, a mode...) that other views read and follow.</summary>
    public abstract class ValueTargetGetter<T> : ValueTarget<T>
    {
        [NonSerialized] private Action<T> _onChange;

        public void Register(object owner, Action<T> callback, bool toggle)
        {
            if (toggle) _onChange += callback;
            else _onChange -= callback;
        }

        protected override void UpdateTarget(T value) => _onChange?.Invoke(value);
    }
}
