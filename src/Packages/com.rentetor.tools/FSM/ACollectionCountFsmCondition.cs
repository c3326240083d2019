using System.Collections;
using UnityEngine;
using Values;

namespace Rentetor.Tools.FSM
{
    /// <summary>Holds while the collection of its value asset has fewer than <c>_count</c> elements (a limit not reached).</summary>
    public abstract class ACollectionCountFsmCondition<TCollection, TValue> : FsmCondition
        where TCollection : ICollection
        where TValue : Value<TCollection>
    {
        [SerializeField] private TValue _value;
        [SerializeField] private int _count;

        public override bool IsValid()
        {
            int count = _value != null && _value.GetValue != null ? _value.GetValue.Count : 0;
            return count < _count;
        }
    }
}
