using System;
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>
    /// Change listeners kept with their owner; a destroyed owner's listeners are skipped and dropped. A change made by a
    /// listener while they are being called (a selection that sets its owner, which sets the selection back) calls none again.
    /// </summary>
    public class Listeners
    {
        private readonly List<KeyValuePair<object, Action>> _entries = new List<KeyValuePair<object, Action>>();
        private bool _invoking;

        public void Listen(object owner, Action callback, bool toggle)
        {
            if (callback == null) return;
            _entries.RemoveAll(entry => entry.Key == owner && entry.Value == callback);
            if (toggle) _entries.Add(new KeyValuePair<object, Action>(owner, callback));
        }

        public void Invoke()
        {
            if (_invoking) return;
            _entries.RemoveAll(entry => entry.Key is UnityEngine.Object unityObject && unityObject == null);
            _invoking = true;
            try
            {
                foreach (KeyValuePair<object, Action> entry in _entries.ToArray())
                {
                    entry.Value();
                }
            }
            finally
            {
                _invoking = false;
            }
        }
    }
}
