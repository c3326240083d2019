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

        /// <summary>Sets the shared value when the reference has one, else its constant.</summary>
        public void SetValue(T value)
        {
            if (_value != null) _value.SetValue(value);
            else _constant = value;
        }
    }
}
