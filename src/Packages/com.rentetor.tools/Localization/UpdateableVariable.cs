using System;
using Rentetor.Tools.GUI;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Rentetor.Tools.Localization
{
    /// <summary>A variable of a localized text (a weapon...) that calls its listeners when its value changes.</summary>
    [Serializable]
    public class UpdateableVariable<T> : IVariable, IUpdateable
    {
        private T _value;
        private Action _onUpdate;

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                _onUpdate?.Invoke();
            }
        }

        public object GetSourceValue() => _value;

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }
    }
}
