using System;
using Rentetor;
using Rentetor.Tools;
using UnityEngine;

namespace Values
{
    /// <summary>An asset holding a value that several objects share; its listeners are called when it changes.</summary>
    public class Value<T> : RentetorScriptableObject
    {
        [SerializeField] protected T _value;

        [NonSerialized] private Listeners _listeners;

        public T GetValue => _value;

        /// <summary>Sets the value and calls the listeners.</summary>
        public void SetValue(T value)
        {
            _value = value;
            CallUpdate();
        }

        /// <summary>Adds (toggle true) or removes (toggle false) the <paramref name="owner"/>'s change callback.</summary>
        public void Listen(object owner, Action callback, bool toggle) => (_listeners ??= new Listeners()).Listen(owner, callback, toggle);

        protected void CallUpdate() => _listeners?.Invoke();

        /// <summary>Calls the listeners, as if the value had changed.</summary>
        public void ForceUpdate() => CallUpdate();
    }
}
