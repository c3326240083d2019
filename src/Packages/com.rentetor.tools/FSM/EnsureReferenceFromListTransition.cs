using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.Tools.FSM
{
    /// <summary>Makes sure the reference holds one of the list's items: the first one when it holds none of them (null for an empty list).</summary>
    public abstract class EnsureReferenceFromListTransition<T, TReference, TList, TListReference> : TransitionView
        where TReference : Reference<T>
        where TList : List<T>
        where TListReference : ValueReference<List<T>, ListValue<T>>
    {
        [SerializeField] private TReference _reference;
        [SerializeField] private TListReference _list;

        protected override IEnumerator GetRun()
        {
            List<T> items = _list.GetValue;
            if (items == null || !items.Contains(_reference.Object))
            {
                _reference.SetObject(items != null && items.Count > 0 ? items[0] : default);
            }
            yield break;
        }
    }
}
