/*
 * Prepares the outpost shop when its FSM transition runs. It resets the selected character,
 * refills the team from the saved party, waits for the outpost to load and instantiate, clears any
 * pending sale, then rolls the shop stock. Stock comes in three lists, strategic assets, mission
 * rewards and arsenal mods, and each list is priced and pushed into its entry list with
 * SafeSynchronize. The random picks run inside RandomScope blocks seeded from the current
 * strategic-map node. ReRollShop can be called with any seed to reroll the stock without reloading
 * the outpost.
 */
using System.Collections;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
internal class InitOutpostTransition : TransitionView
{
    [SerializeField] private PartySaveData _playerParty;
    [SerializeField] private OutpostManager _outpostManager;
    [SerializeField] private Values.TransformValueRef _outpostRoot;
    [SerializeField] private StrategicMapContext _mapContext;

    /// <summary>
    /// Number of assets requested from _fillAssets, 2 by default. Assets whose price fails to roll
    /// are dropped, so the shop can show fewer.
    /// </summary>
    [SerializeField] private Values.IntValueRef _assetsCount = new Values.IntValueRef(2);

    [SerializeField] private Characters.CharacterReference _selectedCharacter;
    [SerializeField] private Characters.CharacterList _team;

    [SerializeField] private OutpostItemPricesTable _outpostItemPricesTable;
    [SerializeField] private SpecialActionPriceTable _outpostAssetPriceTable;
    [SerializeField] private WeaponModPricesTable _weaponModPricesTable;

    [SerializeField] private FillStrategicAssetEntries _fillAssets;
    [SerializeField] private OutpostEntryList _assetEntries;

    [SerializeField] private MissionReward[] _rewards;
    [SerializeField] private OutpostEntryList _rewardEntries;

    [SerializeField] private FillArsenalModEntries _fillArsenal;
    [SerializeField] private OutpostEntryList _modEntries;

    [SerializeField] private OutpostSaleEntryList _sellableEntries;
    [SerializeField] private OutpostSaleEntryReference _saleEntry;

    /// <summary>
    /// Assets and rewards are rolled at once inside one seeded scope. The mod roll is a coroutine
    /// that is returned rather than run here, so the caller must iterate it, as GetRun does with
    /// yield return, or the mod list is never filled.
    /// </summary>
    internal IEnumerator ReRollShop(int seed)                
    {
        using (var _ = new RandomScope(seed))
        {
            RollAssets(_assetEntries);
            RollRewards(_rewardEntries);
        }
        return RollMods(seed, _modEntries);
    }

    protected override IEnumerator GetRun()
    {
        _selectedCharacter.Reset();
        _team.Clear();
        _playerParty.FillPlayerCharacters(_team);
        // Stock is rolled only after the outpost has loaded under the root that SafeGetOrDefault
        // returns.
        yield return _outpostManager.LoadAndInstantiateOutpost(_outpostRoot.SafeGetOrDefault());
        ClearSellables();
        yield return ReRollShop(_mapContext.CurrentNodeSeed);
    }

    /// <summary>
    /// _fillArsenal fills the pooled reward list first and may yield across frames. Only the price
    /// rolls after it run inside the seeded scope. A reward with no buying-price range is logged
    /// and skipped. Level-up rewards also get a reduced sold price through
    /// ShopRecomputeModsTransition.TryGetSoldPrice. Both pooled lists are disposed when the
    /// coroutine ends.
    /// </summary>
    private IEnumerator RollMods(int seed, Values.ListValue<OutpostEntry> entries)
    {
        using var mods = PoolableList<ArsenalModReward>.Pool(out var rewards);
        using (var outpostArsenalModEntries = PoolableList<OutpostEntry>.Pool(out var validatedModEntries))
        {
            yield return _fillArsenal.FillOutpost(rewards, seed);
            using (var _ = new RandomScope(seed))
            {
                foreach (var entry in rewards)
                {
                    if (!TryRollPrice(entry, out var price))
                    {
                        Debug.LogError($"Couldn't find a price range for {entry.WeaponMod} {entry.System}", _weaponModPricesTable);
                        continue;
                    }
                    var outpostEntry = new OutpostEntry(entry, price);
                    // For rewards that are not level-ups this returns false, and the entry keeps
                    // no separate sold price.
                    if (TryGetSoldPrice(entry, price, out var soldPrice))
                        outpostEntry.SetSoldPrice(soldPrice);

                    validatedModEntries.Add(outpostEntry);
                }
            }

            // The validated entries replace the mod list as a whole, in the order the rewards were
            // filled.
            entries.SafeSynchronize(validatedModEntries);
        }
    }

    /// <summary>
    /// Rolls a buying price from the table's range for this mod on this weapon system. When no
    /// range exists the price is -1 and the call fails.
    /// </summary>
    private bool TryRollPrice(ArsenalModReward reward, out int price)
    {
        if (!_weaponModPricesTable.TryGetBuyingPrice(reward.WeaponMod, reward.System, out var priceRange))
        {
            price = -1;
            return false;
        }
        price = RandomHelper.RandomRange(priceRange, true);
        return true;
    }

    private bool TryGetSoldPrice(ArsenalModReward reward, int price, out int soldPrice)
    {
        return ShopRecomputeModsTransition.TryGetSoldPrice(_weaponModPricesTable, reward, price, out soldPrice);
    }

    private void RollAssets(Values.ListValue<OutpostEntry> entries)
    {
        using (var _ = PoolableList<OutpostEntry>.Pool(out var list))
        using (var __ = PoolableList<SpecialActionProxy>.Pool(out var assets))
        {
            _fillAssets.Fill(assets, _assetsCount);
            foreach (var asset in assets)
            {
                if (!TryRollPrice(asset, out var price))
                    continue;
                var entry = new OutpostEntry(asset, price);
                list.Add(entry);
            }
            entries.SafeSynchronize(list);
        }
    }

    /// <summary>
    /// Unlike the mod version, a rolled price of zero or less also counts as a failure. For
    /// example, a range that rolls 0 leaves the asset out of the shop.
    /// </summary>
    private bool TryRollPrice(SpecialActionProxy asset, out int price)
    {
        if (!_outpostAssetPriceTable.TryGetValue(asset, out var range))
        {
            price = 0;
            return false;
        }
        price = RandomHelper.RandomRange(range, true);
        return price > 0;
    }


    /// <summary>
    /// Mission rewards are not randomised. Each one takes its fixed purchase price and is listed
    /// only when that price is positive, in the order of _rewards.
    /// </summary>
    private void RollRewards(Values.ListValue<OutpostEntry> entries)
    {
        using var _ = PoolableList<OutpostEntry>.Pool(out var list);
        foreach (var reward in _rewards)
            if (TryGetPrice(reward, out var price))
            {
                var entry = new OutpostEntry(reward, price);
                list.Add(entry);
            }

        entries.SafeSynchronize(list);
    }

    private bool TryGetPrice(MissionReward reward, out int price)
    {
        price = _outpostItemPricesTable.GetPrice(reward, EOutpostPurchaseMode.Purchase);
        return price > 0;
    }

    /// <summary>
    /// Clears both the sale selection and the sellable list, so nothing from an earlier visit can
    /// still be sold.
    /// </summary>
    private void ClearSellables()
    {
        _saleEntry.SetObject(null);
        _sellableEntries.Clear();
    }
}
}
