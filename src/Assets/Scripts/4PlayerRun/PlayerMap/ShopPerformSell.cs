/*
 * Sells the chosen weapon mod as a transition step and offers it back for rebuy. It reads the
 * entry from _toSell and stops when there is none or its price is not positive. Otherwise it
 * clears the reference and looks up the owner's weapon data for the slot. When that data exists,
 * it credits the sale price and removes the mod from the party save. It then adds a rebuy entry at
 * the same price, built from the slot data before and after the removal.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class ShopPerformSell : TransitionView
    {
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private Purse _purse;
        [SerializeField] private OutpostSaleEntryReference _toSell;
        [SerializeField] private OutpostEntryList _rebuyEntries;

        protected override IEnumerator GetRun() {
            OutpostSaleEntry entry = _toSell.SafeGetObject();
            if (entry == null) {
                yield break;
            }
            int sellPrice = entry.Price;
            // A zero or negative price leaves everything untouched, including the selected entry.
            if (sellPrice <= 0) {
                yield break;
            }
            // Cleared before the save lookup, so an early stop below still leaves nothing
            // selected.
            _toSell.SafeSetObject(null);
            
            ArsenalModReward reward = entry.ModReward;
            CharacterSheet owner = reward.Owner;
            WeaponSheet weapon = reward.WeaponSheet;
            string slot = reward.BaseWeaponData.slotId;
            WeaponModSheet rewardMod = reward.BaseWeaponMod;
            int characterIndex = _playerParty.GetCharacterIndex(owner);
            PartySaveData.WeaponData preSaveData = _playerParty.GetWeaponData(characterIndex, slot);
            if (preSaveData == null) {
                yield break;
            }

            _purse.AddCoins(sellPrice);
            // Obtained before RemoveWeaponMod so it describes the slot as it was, while
            // postSaveData is obtained after the removal.
            PartySaveData.WeaponData postreWeaponData = preSaveData.Pool();
            _playerParty.RemoveWeaponMod(owner, slot, rewardMod);
            PartySaveData.WeaponData postSaveData = _playerParty.GetWeaponData(characterIndex, slot).Pool();

            ArsenalModReward soldMod = new ArsenalModReward(owner, weapon, null, rewardMod, postSaveData, postreWeaponData, false);
            // Rebuying costs what the sale paid, so a mod sold for 6 comes back at 6.
            OutpostEntry soldEntry = new OutpostEntry(soldMod, sellPrice);
            _rebuyEntries.Add(soldEntry);
            owner.CallUpdateCallback();
        }
    }
}
