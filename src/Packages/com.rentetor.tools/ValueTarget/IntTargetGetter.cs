using System;
using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>A number shown (a kit index, a region index...) that other views read and follow.</summary>
    public class IntTargetGetter : ValueTarget<int>
    {
        [NonSerialized] private Action<int> _onChange;

        public void Register(object owner, Action<int> callback, bool toggle)
        {
            if (toggle) _onChange += callback;
            else _onChange -= callback;
        }

        protected override void UpdateTarget(int value) => _onChange?.Invoke(value);
    }
}
