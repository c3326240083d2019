using System;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>A <see cref="Pooler{T}"/> of behaviours (item views of lists and selectors).</summary>
    [Serializable]
    public abstract class BehaviourPooler<T> : Pooler<T> where T : Behaviour
    {
        protected BehaviourPooler(int initialCount) : base(initialCount)
        {
        }
    }
}
