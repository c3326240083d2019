using System;

namespace Rentetor.Tools.References
{
    /// <summary>An asset holding one object (the selected profile, character...); its listeners are called each time it is set.</summary>
    public class Reference<T> : RentetorScriptableObject, IReference
    {
        [NonSerialized] private T _object;
        [NonSerialized] private Listeners _listeners;

        public T Object => _object;

        public bool HasValue => _object != null;

        public void SetObject(T value)
        {
            _object = value;
            _listeners?.Invoke();
        }

        public void Reset() => SetObject(default);

        /// <summary>Calls the listeners: the object held changed within.</summary>
        protected void InvokeOnChanged() => _listeners?.Invoke();

        /// <summary>Holds <paramref name="value"/> (toggle true), or lets it go when it is the one held (toggle false).</summary>
        public void RegisterObject(T value, bool toggle = true)
        {
            if (toggle) SetObject(value);
            else if (value != null && Equals(_object, value)) Reset();
        }

        /// <summary>Adds (toggle true) or removes (toggle false) the <paramref name="owner"/>'s change callback.</summary>
        public void Listen(object owner, Action callback, bool toggle) => (_listeners ??= new Listeners()).Listen(owner, callback, toggle);

        public void Register(object owner, Action callback, bool toggle) => Listen(owner, callback, toggle);
    }
}
