/*
 * Drives the buy step of the shop state machine. Whenever the selected entry or the purse changes,
 * OnSelectionChanged copies the entry's mod reward, mission reward and asset into their own
 * references. When the mod has an owner, it also makes that owner the selected character, and it
 * enables the confirm button only if the entry is affordable and not yet bought. Pressing confirm
 * re-runs the check and asks the state machine for the next state. With no button assigned, a
 * buyable selection moves on immediately. AdditionalRegister subscribes and unsubscribes all three
 * listeners together.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    public class ShopBuyController : StateController
    {
        [SerializeField] private Purse _purse;
        [SerializeField] private CharacterReference _selectedCharacter;
        [SerializeField] private List<OutpostEntryList> _selectableEntries;
        [SerializeField] private OutpostEntryReference _selectedEntry;
        [SerializeField] private ArsenalModRewardReference _arsenalModReference;
        [SerializeField] private SpecialActionProxyReference _assetReference;
        [SerializeField] private MissionRewardReference _missionRewardReference;
        [SerializeField] private LButton _buyConfirmButton;
        private Action _onSelectionChangedAction;
        private Action _onBuyConfirmCallback;
        private Action _onPurseChangeCallback;
        /// <summary>
        /// Each handler delegate is built once and reused, so registering and unregistering pass
        /// the same instance.
        /// </summary>
        private Action OnSelectionChangedAction => _onSelectionChangedAction ?? (_onSelectionChangedAction = OnSelectionChanged);
        private Action OnBuyConfirmCallback => _onBuyConfirmCallback ?? (_onBuyConfirmCallback = OnBuyConfirm);
        private Action OnPurseChangeCallback => _onPurseChangeCallback ?? (_onPurseChangeCallback = OnPurseChange);

        /// <summary>
        /// Makes every entry in every list buyable again by clearing its purchased flag.
        /// </summary>
        public void ClearBoughtRewards() {
            foreach (OutpostEntryList list in _selectableEntries) {
                foreach (OutpostEntry entry in list.GetValue) {
                    entry.ResetPurchased();
                }
            }
        }

        protected override void Prepare() {
            base.Prepare();
            OnSelectionChanged();
        }

        protected override void Activate() {
            OnSelectionChanged();
        }
        
        protected override void Deactivate() {
            // Leaving the state disables the button so it cannot be pressed while another step
            // runs.
            _buyConfirmButton.SafeSetInteractable(false);
        }

        protected override void CleanUp() { }

        protected override void AdditionalRegister(bool toggle) {
            _buyConfirmButton.Listen(OnBuyConfirmCallback, toggle);
            _selectedEntry.Listen(this, OnSelectionChangedAction, toggle);
            _purse.RegisterUpdateCallback(OnPurseChangeCallback, toggle);
        }
        
        /// <summary>
        /// Coins feed into CanBuy, so a purse change re-evaluates the current selection.
        /// </summary>
        private void OnPurseChange() {
            OnSelectionChanged();
        }

        private void OnSelectionChanged() {
            OutpostEntry entry = _selectedEntry.SafeGetObject();
            // With no entry, these calls pass null and clear the three references.
            _arsenalModReference.SafeSetObject(entry?.ModReward);
            _missionRewardReference.SafeSetObject(entry?.Reward);
            _assetReference.SafeSetObject(entry?.Asset);
            if (entry == null) {
                _buyConfirmButton.SafeSetInteractable(false);
                return;
            }
            CharacterSheet character = entry.ModReward?.Owner;
            // The selected character is overwritten only when the entry carries a mod with an
            // owner.
            if (character) {
                _selectedCharacter.SafeSetObject(character);
            }
            bool interactable = CanBuy(entry);
            _buyConfirmButton.SafeSetInteractable(interactable);
            // Stops here when a button exists, because the player must confirm, or when the entry
            // cannot be bought. Only a setup without a button and with a buyable entry carries on.
            if (_buyConfirmButton.IsNotNull() || !interactable) {
                return;
            }
            RequestBuy(entry);
        }

        private void OnBuyConfirm() {
            OutpostEntry entry = _selectedEntry.SafeGetObject();
            // Checked again because the coins or the purchased flag may have changed since the
            // button was enabled.
            bool interactable = CanBuy(entry);
            _buyConfirmButton.SafeSetInteractable(interactable);
            if (!interactable) {
                return;
            }
            RequestBuy(entry);
        }
        
        private void RequestBuy(OutpostEntry entry) {
            if (entry == null) {
                return;
            }
            TryRequestNextState();
        }
        
        private bool CanBuy(OutpostEntry entry) {
            // For example, 10 coins against a price of 12 gives false, while 12 coins against 12
            // passes if the entry is not already bought.
            return entry != null && _purse.Coins >= entry.Price && entry.CanPurchase;
        }
    }
}
