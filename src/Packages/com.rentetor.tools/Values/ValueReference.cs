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

        public T Value => GetValue;

        /// <summary>
        /// Adds (toggle true) or removes (toggle false) the owner's callback on the shared value the reference has (none for a
        /// constant); <paramref name="registered"/> keeps the one listened to, so it is the one left.
        /// </summary>
        public void ListenValueRef(object owner, System.Action callback, ref TValue registered, bool toggle)
        {
            registered?.Listen(owner, callback, false);
            registered = toggle ? _value : null;
            registered?.Listen(owner, callback, true);
        }

        /// <summary>Sets the shared value when the reference has one, else its constant.</summary>
        public void SetValue(T value)
        {
            if (_value != null) _value.SetValue(value);
            else _constant = value;
        }
    }
}
