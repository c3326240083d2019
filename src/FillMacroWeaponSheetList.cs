/*
 * Lists the armory weapons that belong to a given weapon system, optionally sorted by price.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class FillMacroWeaponSheetList : WeaponSystemUiElement
    {
        [SerializeField] ArmoryPriceTable _armory;
        [SerializeField] WeaponSheetList _list;
        [SerializeField] bool _orderByPrice = true;
        

        protected override void SetUp(WeaponSystem system)
        {
            if(system.IsNull()) {
                _list.Clear();
                return;
            }

            using(PoolableList<WeaponSheet>.Pool(out var sheets)) {
                _armory.FillAvailableWeapons(sheets);
                // Walks backwards so that RemoveAt never shifts entries that have not been checked
                // yet.
                for (int index = sheets.Count - 1; index >= 0; index--) {
                    if (sheets[index].System != system) {
                        sheets.RemoveAt(index);
                    }
                }
                
                if (_orderByPrice) {
                    // Sorting happens after filtering, so only this system's weapons are compared.
                    sheets.Sort(_armory.PriceComparison);
                }
                
                _list.ReplaceIfNotIdentical(sheets);
            }
        }
    }
}
