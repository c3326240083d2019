using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Audio
{
    /// <summary>Sound parameters by key (a character, a weapon system...), set on the sounds the key makes.</summary>
    public abstract class AudioParameterTable<TKey> : RentetorScriptableObject where TKey : UnityEngine.Object
    {
        [Serializable]
        private class Entry
        {
            public TKey key;
            public string parameter;
            public float value;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public void Fill(TKey key, Dictionary<string, float> parameters)
        {
            foreach (Entry entry in _entries)
            {
                if (entry.key == key) parameters[entry.parameter] = entry.value;
            }
        }
    }
}
