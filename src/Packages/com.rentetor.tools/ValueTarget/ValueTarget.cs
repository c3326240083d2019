using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>A component that shows a value it is given (a color on graphics, a number in a text...).</summary>
    public abstract class ValueTarget<T> : MonoBehaviour
    {
        [SerializeField] protected T _valueRef;

        public T Value => _valueRef;

        public void SetValue(T value)
        {
            _valueRef = value;
            UpdateTarget(value);
        }

        /// <summary>Shows <paramref name="value"/>.</summary>
        protected abstract void UpdateTarget(T value);

        protected virtual void AdditionalRegister(bool toggle)
        {
        }

        private void OnEnable() => AdditionalRegister(true);

        private void OnDisable() => AdditionalRegister(false);
    }
}
