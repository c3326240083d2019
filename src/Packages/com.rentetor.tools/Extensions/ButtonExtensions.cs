using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rentetor
{
    public static class ButtonExtensions
    {
        public static void Listen(this Button button, UnityAction action, bool toggle)
        {
            if (button != null) button.onClick.Listen(action, toggle);
        }

        /// <summary>An Action listener; the same target and method give an equal UnityAction, so removal finds the one added.</summary>
        public static void Listen(this Button button, Action action, bool toggle)
        {
            if (button == null || action == null) return;
            foreach (Delegate single in action.GetInvocationList())
            {
                button.Listen((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), single.Target, single.Method), toggle);
            }
        }
    }
}
