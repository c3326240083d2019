using System;
using System.Collections.Generic;
using Rentetor.Tools;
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
        [Tooltip("The generic AoE mod that offers stand for (drawn as one of the system's AoE mods); none: each AoE mod is offered itself")]
        [SerializeField] private WeaponModSheet _genericAoe;

        /// <summary>Whether the mod is an area-of-effect mod, and its system and level.</summary>
        public bool TryGet(WeaponModSheet mod, out WeaponSystem system, out int level)
        {
            Entry entry = mod == null ? null : _entries.Find(e => e.mod == mod);
            system = entry?.system;
            level = entry?.level ?? 0;
            return entry != null;
        }

        /// <summary>True for the generic AoE mod (it stands for the AoE mods of a weapon's system).</summary>
        public bool IsAoe(WeaponModSheet mod) => mod != null && mod == _genericAoe;

        /// <summary>The level of <paramref name="mod"/> as an AoE mod of <paramref name="system"/>; false when it is not one.</summary>
        public bool TryGetLevel(WeaponSystem system, WeaponModSheet mod, out int level)
        {
            Entry entry = Find(system, mod);
            level = entry?.level ?? 0;
            return entry != null;
        }

        /// <summary>The mod offered for <paramref name="mod"/>, an AoE mod of <paramref name="system"/>: the generic one when there is one, else itself.</summary>
        public bool TryGetAoe(WeaponSystem system, WeaponModSheet mod, out WeaponModSheet aoe)
        {
            aoe = Find(system, mod) == null ? null : _genericAoe != null ? _genericAoe : mod;
            return aoe != null;
        }

        /// <summary>The same by ids.</summary>
        public bool TryGetAoe(WeaponSystem system, string modId, WeaponModsTable mods, out string aoeId)
        {
            aoeId = mods.TryGetWeaponMod(modId, out WeaponModSheet mod) && TryGetAoe(system, mod, out WeaponModSheet aoe) ? aoe.UniqueId : null;
            return aoeId != null;
        }

        /// <summary>Adds the AoE mods of <paramref name="system"/>.</summary>
        public void Fill(WeaponSystem system, List<WeaponModSheet> mods)
        {
            _entries.FindAll(e => e.system == system && e.mod != null && !mods.Contains(e.mod)).ForEach(e => mods.Add(e.mod));
        }

        /// <summary>Adds the AoE mods of <paramref name="system"/> at <paramref name="level"/>; false when there is none.</summary>
        public bool TryFill(WeaponSystem system, int level, List<WeaponModSheet> mods)
        {
            List<Entry> found = _entries.FindAll(e => e.system == system && e.level == level && e.mod != null);
            found.ForEach(e => mods.AddNotNullNoDuplicate(e.mod));
            return found.Count > 0;
        }

        /// <summary>One of the AoE mods of <paramref name="system"/> at <paramref name="level"/>, drawn with UnityEngine.Random.</summary>
        public bool TryGetRandom(WeaponSystem system, int level, out WeaponModSheet mod)
        {
            mod = _entries.FindAll(e => e.system == system && e.level == level && e.mod != null).Random()?.mod;
            return mod != null;
        }

        /// <summary>Orders AoE mods of <paramref name="system"/> by their level.</summary>
        public Comparison<WeaponModSheet> GetComparison(WeaponSystem system)
        {
            return (a, b) => (Find(system, a)?.level ?? 0).CompareTo(Find(system, b)?.level ?? 0);
        }

        private Entry Find(WeaponSystem system, WeaponModSheet mod) => mod == null ? null : _entries.Find(e => e.mod == mod && e.system == system);
    }
}
