using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>
    /// The mods that change a weapon's area of effect, with the weapon system and level each one is for.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponModAoeOverrideTable", menuName = "ValleLia/WeaponMods/WeaponModAoeOverrideTable")]
    public class WeaponModAoeOverrideTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public WeaponModSheet mod;
            public WeaponSystem system;
            public int level = 1;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        /// <summary>Whether the mod is an area-of-effect mod, and its system and level.</summary>
        public bool TryGet(WeaponModSheet mod, out WeaponSystem system, out int level)
        {
            Entry entry = mod == null ? null : _entries.Find(e => e.mod == mod);
            system = entry?.system;
            level = entry?.level ?? 0;
            return entry != null;
        }
    }
}
