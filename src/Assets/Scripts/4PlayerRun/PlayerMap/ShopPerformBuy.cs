/*
 * Carries out a purchase as a transition step. It takes the selected entry, removes it from the
 * list if configured to, deducts its price from the purse, marks it bought and then clears the
 * selection. GetMod gives a reward's mod to its owner: it replaces the mod the weapon-mod computer
 * picks for the slot, or adds the mod when none is picked, and then notifies the owner's
 * listeners.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class ShopPerformBuy : TransitionView
    {
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private Purse _purse;
        [SerializeField] private WeaponModComputer _computer;
        [SerializeField] private OutpostEntryReference _selectedEntry;
        [SerializeField] private OutpostEntryList _entries;
        [SerializeField] private bool _removeAfterPurchase;

        protected override IEnumerator GetRun() {
            OutpostEntry entry = _selectedEntry.SafeGetObject();
            yield return PerformPurchase(entry);
            // Cleared after the purchase so the next view starts with nothing selected.
            _selectedEntry.Reset();
        }

        private IEnumerator GetMod(ArsenalModReward reward) {
            CharacterSheet owner = reward?.Owner;
            // A reward without an owner, or no reward at all, does nothing.
            if (owner.IsNull()) {
                yield break;
            }
            WeaponModSheet reward_mod = reward.WeaponMod;
            string rewardSlotId = reward.BaseWeaponData?.slotId;
            if (_computer.TryGetSlotToReplaceBy(reward.BaseWeaponData, reward_mod, out WeaponModSheet slotMod)) {
                _playerParty.ReplaceWeaponMod(owner, rewardSlotId, slotMod, reward_mod);
            } 
            else {
                _playerParty.AddWeaponMod(owner, rewardSlotId, reward_mod);
            }
            owner.CallUpdateCallback();
        }

        private IEnumerator PerformPurchase(OutpostEntry entry) {
            if (_removeAfterPurchase) {
                _entries.Remove(entry);
            }
            // Purchase runs after the coins are taken, so its callbacks see the updated purse.
            _purse.RemoveCoins(entry.Price);
            entry.Purchase();
            yield break;
        }
    }
}
