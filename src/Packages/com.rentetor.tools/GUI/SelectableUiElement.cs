using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>
    /// One part of a <see cref="SelectableUI{TInstance,TReference,TElement}"/>'s view: shows an aspect of the instance it is
    /// given, and is set up again when that instance calls its update callbacks.
    /// </summary>
    public abstract class SelectableUiElement<T> : MonoBehaviour
    {
        private T _current;
        private bool _registered;
        private Action _onInstanceUpdated;

        public T Current => _current;

        private Action OnInstanceUpdated => _onInstanceUpdated ??= () => SetUp(_current);

        /// <summary>Shows <paramref name="instance"/>; its listeners move to it when it is another one.</summary>
        public void SetInstance(T instance)
        {
            if (!EqualityComparer<T>.Default.Equals(instance, _current))
            {
                bool registered = _registered;
                if (registered) AdditionnalRegister(false);
                _current = instance;
                if (registered) AdditionnalRegister(true);
            }
            SetUp(instance);
        }

        /// <summary>Shows <paramref name="instance"/> (null: nothing to show).</summary>
        protected abstract void SetUp(T instance);

        /// <summary>Adds (true) or removes (false) the element's listeners; the base listens to the instance's updates.</summary>
        protected virtual void AdditionnalRegister(bool toggle)
        {
            (_current as IUpdateable<Action>)?.RegisterUpdateCallback(OnInstanceUpdated, toggle);
        }

        private void OnEnable()
        {
            _registered = true;
            AdditionnalRegister(true);
            SetUp(_current);
        }

        private void OnDisable()
        {
            _registered = false;
            AdditionnalRegister(false);
        }
    }
}
