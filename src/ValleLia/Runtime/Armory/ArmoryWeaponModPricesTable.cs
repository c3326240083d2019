using System;
using System.Collections.Generic;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>The armory price of unlocking a mod, for one weapon system or (no system set) for all of them.</summary>
    [CreateAssetMenu(fileName = "ArmoryWeaponModPricesTable", menuName = "ValleLia/Armory/ArmoryWeaponModPricesTable")]
    public class ArmoryWeaponModPricesTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public WeaponModSheet mod;
            public WeaponSystem system;
            public int price;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        /// <summary>Sets the price of the mod for that system when the table has one.</summary>
        public bool TryGetPrice(WeaponModSheet mod, WeaponSystem system, ref int price)
        {
            Entry entry = _entries.Find(e => e.mod == mod && e.system == system) ?? _entries.Find(e => e.mod == mod && e.system == null);
            if (entry == null) return false;
            price = entry.price;
            return true;
        }
    }
}
