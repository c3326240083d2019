using System;
using UnityEngine;

namespace Values
{
    /// <summary>A serialized field that is either a constant or a shared value asset (when the asset is set).</summary>
    [Serializable]
    public class ValueReference<T, TValue> where TValue : Value<T>
    {
        [SerializeField] private T _constant;
        [SerializeField] private TValue _value;

        public ValueReference(T value) => _constant = value;

        public T GetValue => _value != null ? _value.GetValue : _constant;
    }
}
