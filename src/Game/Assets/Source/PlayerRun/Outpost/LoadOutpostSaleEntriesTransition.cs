/*
 * Builds the list of weapon mods the player can sell. For each party character, each weapon slot
 * and each mod on the weapon in that slot, it creates a sale entry priced from the selling-price
 * table. Each entry pairs the original weapon data with a pooled weapon data from which
 * WeaponModComputer has removed that mod. After the new list replaces the old one, the pooled
 * weapon data held by the previous entries is freed. The coroutine finishes in one step.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
internal class LoadOutpostSaleEntriesTransition : TransitionView
{
    [SerializeField] private PartySaveData _playerParty;

    [SerializeField] private OutpostSaleEntryList _sellableEntries;

    [SerializeField] private WeaponsTable _weaponsTable;
    [SerializeField] private WeaponModsTable _weaponModsTable;
    [SerializeField] private WeaponModPricesTable _weaponModsPricesTable;

    [SerializeField] private WeaponSlotsConstraints _weaponSlotsConstraints;
    [SerializeField] private WeaponModComputer _weaponModComputer;

    protected override IEnumerator GetRun()
    {
        using (PoolableList<OutpostSaleEntry>.Pool(out var entries))
        using (_sellableEntries.SafeGetValue().Pool(out var previousEntries))
        {
            var charactersCount = _playerParty.Count;
            var weaponsSlotsCount = _weaponSlotsConstraints.SlotsCount;
            for (var i = 0; i < charactersCount; i++)
            {
                var character = _playerParty.GetCharacter(i);
                if (character.IsNull())
                    continue;
                for (var j = 0; j < weaponsSlotsCount; j++)
                {
                    var slot = _weaponSlotsConstraints.SlotId(j);
                    var weaponData = _playerParty.GetWeaponData(i, slot);
                    // Slots that are empty, have no weapon id or carry no mods give nothing to
                    // sell.
                    if (weaponData == null || weaponData.id.IsNullOrEmpty() || weaponData.mods.IsNullOrEmpty())
                        continue;
                    var weapon = _weaponsTable.GetWeaponImmediate(weaponData.id);
                    if (weapon.IsNull())
                        continue;
                    var weaponSystem = weapon.System;
                    if (weaponSystem.IsNull())
                        continue;
                    foreach (var weaponModId in weaponData.mods)
                    {
                        // A mod is skipped when it is unknown or has no selling price for this
                        // weapon's system.
                        if (!_weaponModsTable.TryGetWeaponMod(weaponModId, out var weaponMod) ||
                            !_weaponModsPricesTable.TryGetSellingPrice(weaponMod, weaponSystem, out var price))
                            continue;
                        // Each entry gets its own pooled weapon data with only this mod removed.
                        // For example, a weapon with two mods gives two entries, and each is
                        // missing a different mod.
                        var moddedWeaponData = weaponData.Pool();
                        _weaponModComputer.Remove(moddedWeaponData, weaponMod);
                        var outpostSaleEntry =
                            new OutpostSaleEntry(
                                new ArsenalModReward(character, weapon, weaponMod, null, weaponData, moddedWeaponData, false),
                                price);

                        entries.Add(outpostSaleEntry);
                    }
                }
            }

            _sellableEntries.SafeSynchronize(entries);
            // Frees the previous pooled data only once the new list is in place. Null entries,
            // rewards or data are skipped.
            foreach (var previousEntry in previousEntries)
                previousEntry?.ModReward?.ModdedWeaponData?.Free();
            entries.Clear();
        }

        yield break;
    }
}
}
