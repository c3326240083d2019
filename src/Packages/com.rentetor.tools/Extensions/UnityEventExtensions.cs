/*
 * Switches a listener on or off on a UnityEvent with one flag, for events with and without an
 * argument.
 */
using UnityEngine.Events;

namespace Rentetor
{
    /// <summary>Add (toggle true) or remove (toggle false) a listener; adding twice keeps one.</summary>
    public static class UnityEventExtensions
    {
        public static void Listen(this UnityEvent unityEvent, UnityAction action, bool toggle)
        {
            if (unityEvent == null) return;
            // Removing first, even when switching on, is what keeps a repeated add from calling
            // the listener twice.
            unityEvent.RemoveListener(action);
            if (toggle) unityEvent.AddListener(action);
        }

        public static void Listen<T>(this UnityEvent<T> unityEvent, UnityAction<T> action, bool toggle)
        {
            if (unityEvent == null) return;
            unityEvent.RemoveListener(action);
            if (toggle) unityEvent.AddListener(action);
        }
    }
}
