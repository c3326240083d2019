using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>What the outpost pays for a mod on a weapon of a system.</summary>
    [CreateAssetMenu(fileName = "WeaponModPricesTable", menuName = "ValleLia/WeaponMods/WeaponModPricesTable")]
    public class WeaponModPricesTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public WeaponModSheet mod;
            [Tooltip("None: any system")] public WeaponSystem system;
            public int sellingPrice;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetSellingPrice(WeaponModSheet mod, WeaponSystem system, out int price)
        {
            Entry entry = _entries.Find(e => e.mod == mod && (e.system == null || e.system == system));
            price = entry?.sellingPrice ?? 0;
            return entry != null;
        }
    }
}
