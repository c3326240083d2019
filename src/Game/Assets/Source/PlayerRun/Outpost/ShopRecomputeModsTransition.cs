/*
 * Re-evaluates the unpurchased mod entries in the shop. For each one it recomputes validity
 * through FillArsenalModEntries and resets its sold price. Purchased entries are left untouched.
 * InitOutpostTransition also uses the static TryGetSoldPrice, so both files apply the same
 * level-up discount.
 */
using System.Collections;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
internal class ShopRecomputeModsTransition : TransitionView
{
    [SerializeField] private FillArsenalModEntries _fillArsenal;
    [SerializeField] private WeaponModPricesTable _weaponModPricesTable;

    [SerializeField] private OutpostEntryList _modEntries;

    /// <summary>
    /// Only level-up rewards are discounted: the upgrade reduction is subtracted and the result is
    /// clamped at 0. For example, a price of 300 with a reduction of 120 gives 180, and a reduction
    /// of 400 gives 0. Other rewards return false with the unchanged price. A missing reduction
    /// returns false with -1.
    /// </summary>
    internal static bool TryGetSoldPrice(WeaponModPricesTable weaponModPricesTable, ArsenalModReward reward, int price, out int soldPrice)
    {
        if (!reward.IsLevelUp)
        {
            soldPrice = price;
            return false;
        }
        if (!weaponModPricesTable.TryGetUpgradePriceReduction(reward.BaseWeaponMod, reward.WeaponMod, reward.System, out var priceReduction))
        {
            soldPrice = -1;
            return false;
        }
        soldPrice = Mathf.Max(0, price - priceReduction);
        return true;
    } 

    protected override IEnumerator GetRun()
    {
        foreach (var reward in _modEntries.GetValue)
        {
            if (reward.Purchased)
                continue;
            using (var isValid = PoolableWrapper<bool>.Pool())
            {
                yield return _fillArsenal.Recompute(reward.ModReward, isValid);
                reward.SetValid(isValid);
                // When no discount applies, the sold price falls back to the base price,
                // overwriting any earlier discount.
                if (TryGetSoldPrice(reward.ModReward, reward.BasePrice, out var soldPrice))
                    reward.SetSoldPrice(soldPrice);
                else
                    reward.SetSoldPrice(reward.BasePrice);
            }
        }
    }

    private bool TryGetSoldPrice(ArsenalModReward reward, int price, out int soldPrice)
    {
        return TryGetSoldPrice(_weaponModPricesTable, reward, price, out soldPrice);
    }
}
}
