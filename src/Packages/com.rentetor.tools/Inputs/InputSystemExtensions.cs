using System;
using System.Collections.Generic;
using UnityEngine.InputSystem;

namespace Rentetor.Tools.Inputs
{
    public static class InputSystemExtensions
    {
        private static readonly Dictionary<Action<InputAction>, Action<InputAction.CallbackContext>> Performs =
            new Dictionary<Action<InputAction>, Action<InputAction.CallbackContext>>();

        /// <summary>Adds (toggle true) or removes (toggle false) a callback called when the action is performed.</summary>
        public static void SafeRegisterPerform(this InputActionValueRef input, Action<InputAction> callback, bool toggle)
        {
            RegisterPerform(input?.GetValue, callback, toggle);
        }

        /// <summary>The same, remembering in <paramref name="registered"/> the action registered on, so it is the one unregistered.</summary>
        public static void SafeRegisterPerform(this InputActionValueRef input, ref InputAction registered, Action<InputAction> callback, bool toggle)
        {
            RegisterPerform(registered, callback, false);
            registered = toggle ? input?.GetValue : null;
            RegisterPerform(registered, callback, true);
        }

        /// <summary>True during the frame the action is performed.</summary>
        public static bool SafeIsTriggerred(this InputActionValueRef input) => input?.GetValue?.WasPerformedThisFrame() ?? false;

        public static bool SafeIsEnabled(this InputActionValueRef input) => input?.GetValue?.enabled ?? false;

        public static void SafeSetEnabled(this InputActionValueRef input, bool enabled)
        {
            if (input?.GetValue == null) return;
            if (enabled) input.GetValue.Enable();
            else input.GetValue.Disable();
        }

        /// <summary>The value of an enabled action's control (false and default for no action, or a disabled one).</summary>
        public static bool SafeTryReadValue<T>(this InputActionValueRef input, out T value) where T : struct
        {
            bool enabled = input.SafeIsEnabled();
            value = enabled ? input.GetValue.ReadValue<T>() : default;
            return enabled;
        }

        private static void RegisterPerform(InputAction action, Action<InputAction> callback, bool toggle)
        {
            if (action == null || callback == null) return;
            if (!Performs.TryGetValue(callback, out Action<InputAction.CallbackContext> perform))
            {
                perform = context => callback(context.action);
                Performs[callback] = perform;
            }
            action.performed -= perform;
            if (toggle) action.performed += perform;
        }
    }
}
