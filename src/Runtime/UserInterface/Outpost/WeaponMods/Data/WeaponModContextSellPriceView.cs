/*
 * Shows the selling price of the mod in a weapon mod context through an int target. A null
 * context, a missing mod or weapon system, or a price the table cannot give all show 0.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class WeaponModContextSellPriceView : WeaponModContextUiElement
    {
        [SerializeField] private WeaponModPricesTable _table;
        [SerializeField] private IntTarget _target;
        
        protected override void SetUp(WeaponModContext instance)
        {
            var mod = instance?.Mod;
            var weapon = instance?.Weapon?.System;
            if (mod == null || weapon == null || !_table.TryGetSellingPrice(mod, weapon, out var result))
            {
                _target.SafeSetValue(0);
                return;
            }
            _target.SafeSetValue(result);
        }
    }
}
