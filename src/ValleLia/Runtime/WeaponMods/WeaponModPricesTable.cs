using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>
    /// What the outpost pays for a mod on a weapon of a system, and the range it asks for one (scaled by the difficulty); an
    /// upgrade offer is cheaper by what the mod it replaces sells for.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponModPricesTable", menuName = "ValleLia/WeaponMods/WeaponModPricesTable")]
    public class WeaponModPricesTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public WeaponModSheet mod;
            [Tooltip("None: any system")] public WeaponSystem system;
            public int sellingPrice;
            public Vector2Int buyingPrice;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();
        [SerializeField] private PricesDifficultyTable _difficultyTable;

        public bool TryGetSellingPrice(WeaponModSheet mod, WeaponSystem system, out int price)
        {
            Entry entry = Find(mod, system);
            price = entry?.sellingPrice ?? 0;
            return entry != null;
        }

        public bool TryGetBuyingPrice(WeaponModSheet mod, WeaponSystem system, out Vector2Int range)
        {
            Entry entry = Find(mod, system);
            range = entry == null ? default : _difficultyTable.IsNotNull() ? _difficultyTable.GetModifiedPriceRange(entry.buyingPrice) : entry.buyingPrice;
            return entry != null && range.y > 0;
        }

        /// <summary>What an offer upgrading <paramref name="baseMod"/> to <paramref name="mod"/> takes off its price: the base mod's selling price.</summary>
        public bool TryGetUpgradePriceReduction(WeaponModSheet baseMod, WeaponModSheet mod, WeaponSystem system, out int reduction)
        {
            reduction = 0;
            return baseMod != null && Find(mod, system) != null && TryGetSellingPrice(baseMod, system, out reduction);
        }

        private Entry Find(WeaponModSheet mod, WeaponSystem system) => _entries.Find(e => e.mod == mod && (e.system == null || e.system == system));
    }
}
