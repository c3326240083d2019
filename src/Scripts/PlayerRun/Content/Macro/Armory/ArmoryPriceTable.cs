/*
 * Prices weapon unlocks in the armory. Starter weapons cost nothing, and other weapons use their
 * dictionary entry or a default price, adjusted by the difficulty table when one is set. It also
 * fills the list of weapons offered in a run and supplies a comparison that orders weapons by
 * price.
 */
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(
        fileName = "ArmoryPriceTabletable.asset",
        menuName = "MetalSlug/Macro/Armory/ArmoryPriceTable")]
    public class ArmoryPriceTable : RentetorScriptableObject
    {
        [SerializeField] private WeaponsTable _starterWeapons = default;
        [FormerlySerializedAs("_availableWeapon")]
        [SerializeField] private WeaponsTable _availableWeaponsInRun = default;

        [SerializeField] private WeaponArmoryPrice _defaultPrice = default;
        [SerializeField] private SerializedWeaponArmoryPriceDictionary _entries = default;

        [SerializeField] private PricesDifficultyTable _difficultyTable = default;

        private Comparison<WeaponSheet> _priceComparison;
        /// <summary>
        /// Built once on first access and reused after that.
        /// </summary>
        internal Comparison<WeaponSheet> PriceComparison => _priceComparison ??= ComparePrice;

        internal void FillAvailableWeapons(List<WeaponSheet> sheets)
        {
            // Starter weapons are added before run weapons, so they come first in the filled list.
            _starterWeapons.Fill(sheets);
            _availableWeaponsInRun.Fill(sheets);
        }

        internal bool TryGetWeaponPrice(string uniqueId, out int credits)
        {
            credits = 0;

            // A starter id returns true with 0 credits; any other id must resolve to a sheet among
            // the run's weapons, or the call fails with 0 credits.
            if (IsStarter(uniqueId)) return true;

            return TryGetSheet(uniqueId, out WeaponSheet sheet) && TryGetPrice(sheet, out credits);
        }
        internal bool TryGetWeaponPrice(WeaponSheet sheet, out int credits)
        {
            credits = 0;

            if (sheet.IsNull())
            {
                return false;
            }

            if (IsStarter(sheet.UniqueId)) return true;

            return TryGetPrice(sheet, out credits);
        }

        private bool IsStarter(WeaponSheet sheet)
        {
            return sheet.IsNotNull() && IsStarter(sheet.UniqueId);
        }
        private bool IsStarter(string uniqueId)
        {
            return _starterWeapons.Contains(uniqueId);
        }

        private bool TryGetPrice(WeaponSheet sheet, out int credits)
        {
            if (!_entries.TryGetValue(sheet, out WeaponArmoryPrice price))
            {
                price = _defaultPrice;
            }

            // With an entry worth 100 and no difficulty table, 100 is returned; with a table,
            // whatever it maps 100 to. The method returns true in every case, because the default
            // price covers sheets with no entry.
            credits = price.UnlockWeaponPrice.SafeGetOrDefault();
            if (_difficultyTable.IsNotNull())
            {
                credits = _difficultyTable.GetModifiedPrice(credits);
            }

            return true;
        }
        private bool TryGetSheet(string uniqueId, out WeaponSheet sheet)
        {
            sheet = _availableWeaponsInRun.GetWeapon(uniqueId)?.Sheet;
            return sheet.IsNotNull();
        }

        /// <summary>
        /// Orders weapons ascending by OrderablePrice: null sheets map to -3 and starters to -1, so
        /// both sort before any weapon priced at 0 or more. For example, null, a starter, 50 and
        /// 120 stay in that order.
        /// </summary>
        private int ComparePrice(WeaponSheet w1, WeaponSheet w2)
        {
            int p1 = OrderablePrice(w1);
            int p2 = OrderablePrice(w2);
            return p1 - p2;
        }
        private int OrderablePrice(WeaponSheet w)
        {
            if (w.IsNull()) return -3;
            if (IsStarter(w.UniqueId)) return -1;
            if (!TryGetPrice(w, out int credits)) return -2;
            return credits;
        }

        [Serializable]
        private class WeaponArmoryPrice
        {
            [SerializeField] private IntValueRef _unlockWeaponPrice;
            public IntValueRef UnlockWeaponPrice { get => _unlockWeaponPrice; set => _unlockWeaponPrice = value; }
        }

        /// <summary>
        /// Serializable pair and dictionary types that let the weapon-to-price map be stored as a
        /// serialized field.
        /// </summary>
        [Serializable]
        private class WeaponArmoryPriceEntry : Pair<WeaponSheet, WeaponArmoryPrice> { }
        [Serializable]
        private class SerializedWeaponArmoryPriceDictionary : SerializedDictionary<WeaponSheet, WeaponArmoryPrice, WeaponArmoryPriceEntry> { }
    }
}
