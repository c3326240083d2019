using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characteristics
{
    /// <summary>
    /// The base values a sheet gives to its characteristics; a characteristic it doesn't list is 0.
    /// </summary>
    [Serializable]
    public class CharacteristicValues
    {
        [Serializable]
        public class Entry
        {
            public Characteristic characteristic;
            public int value;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public int GetValue(Characteristic characteristic, Modifiers modifiers = null)
        {
            Entry entry = _entries.Find(e => e.characteristic == characteristic);
            int value = entry?.value ?? 0;
            return modifiers == null ? value : modifiers.GetModifiedValue(characteristic, value);
        }
    }
}
