/*
 * On Awake, points each configured reroll reference at its paired reroll asset, so later readers
 * of those references find them already set.
 */
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    internal class InitRerollReferences : MonoBehaviour
    {
        [SerializeField]
        private Entry[] _entries;

        private void Awake()
        {
            foreach (Entry entry in _entries)
                entry.reference.SafeSetObject(entry.reroll);
        }

        [Serializable]
        private class Entry
        {
            public Reroll reroll;
            public RerollReference reference;
        }
    }
}
