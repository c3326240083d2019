using System;
using UnityEngine;

namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>Opens a popup while the pointer is over its object: tells its listeners when the popup opens (true) and closes (false).</summary>
    public class PopupTrigger : MonoBehaviour
    {
        private Action<bool> _onTrigger;

        public bool IsOpen { get; private set; }

        public void Listen(Action<bool> callback, bool toggle)
        {
            if (toggle) _onTrigger += callback;
            else _onTrigger -= callback;
        }

        /// <summary>The pointer entered (true) or left (false) the object.</summary>
        public void Trigger(bool open)
        {
            IsOpen = open;
            _onTrigger?.Invoke(open);
        }

        private void OnDisable()
        {
            if (IsOpen) Trigger(false);
        }
    }
}
