// Stand-in for Unity Localization's persistent variables (not the real package): a value a smart string reads by name.
using System;

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable
    {
        object GetSourceValue();
    }

    [Serializable]
    public class Variable<T> : IVariable
    {
        [SerializeField] private T m_Value;

        public T Value
        {
            get => m_Value;
            set => m_Value = value;
        }

        public object GetSourceValue() => m_Value;
    }

    [Serializable] public class IntVariable : Variable<int> { }
}
