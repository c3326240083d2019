// Stand-in for Unity Localization's persistent variables (not the real package): values a smart string reads by name, telling it when they change.
using System;
using UnityEngine.Localization.SmartFormat.Core.Extensions;

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable
    {
        object GetSourceValue(ISelectorInfo selector);
    }

    public interface IVariableValueChanged : IVariable
    {
        event Action<IVariable> ValueChanged;
    }

    [Serializable]
    public class Variable<T> : IVariableValueChanged
    {
        [SerializeField] private T m_Value;

        [field: NonSerialized] public event Action<IVariable> ValueChanged;

        public T Value
        {
            get => m_Value;
            set
            {
                if (Equals(m_Value, value)) return;
                m_Value = value;
                ValueChanged?.Invoke(this);
            }
        }

        public object GetSourceValue(ISelectorInfo selector) => Value;

        public override string ToString() => Value?.ToString() ?? string.Empty;
    }

    [Serializable] public class IntVariable : Variable<int> { }
}
