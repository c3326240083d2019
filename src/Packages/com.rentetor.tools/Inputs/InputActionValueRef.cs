using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rentetor.Tools.Inputs
{
    /// <summary>An input action set in the inspector (a key or button binding) that code registers callbacks on.</summary>
    [Serializable]
    public class InputActionValueRef
    {
        [SerializeField] private InputAction _action;

        public InputAction GetValue => _action;
    }
}
