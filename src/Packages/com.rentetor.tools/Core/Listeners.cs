using System;
using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>Change listeners kept with their owner; a destroyed owner's listeners are skipped and dropped.</summary>
    public class Listeners
    {
        private readonly List<KeyValuePair<object, Action>> _entries = new List<KeyValuePair<object, Action>>();

        public void Listen(object owner, Action callback, bool toggle)
        {
            if (callback == null) return;
            _entries.RemoveAll(entry => entry.Key == owner && entry.Value == callback);
            if (toggle) _entries.Add(new KeyValuePair<object, Action>(owner, callback));
        }

        public void Invoke()
        {
            _entries.RemoveAll(entry => entry.Key is UnityEngine.Object unityObject && unityObject == null);
            foreach (KeyValuePair<object, Action> entry in _entries.ToArray())
            {
                entry.Value();
            }
        }
    }
}
