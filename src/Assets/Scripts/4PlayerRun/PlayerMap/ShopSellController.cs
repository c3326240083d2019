/*
 * Drives the sell step, keeping the selected sale entry in step with the selected character and
 * enabling the confirm button once an entry is chosen. On a character change, if an entry of that
 * character is already chosen, it keeps a matching entry. Otherwise it picks the character's first
 * entry, or clears the choice. Choosing an entry makes its owner the selected character.
 * Confirming checks that the entry is not already taken and then asks the state machine for the
 * next state. A setup without a button moves on as soon as something is chosen.
 */
using System;
using System.Collections.Generic;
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
    internal class ShopSellController : StateController
    {
        [SerializeField] private CharacterReference _selectedCharacter;
        [SerializeField] private OutpostSaleEntryList _entries;
        [SerializeField] private OutpostSaleEntryReference _selectedEntry;
        [SerializeField] private LButton _buyConfirmButton;
        private Action _onSelectedCharacterChanged;
        private Action _onSelectionChangedAction;
        private Action _onBuyConfirmCallback;
        private Action OnSelectedCharacterChangedAction => _onSelectedCharacterChanged ?? (_onSelectedCharacterChanged = OnSelectedCharacterChanged);
        private Action OnSelectionChangedAction => _onSelectionChangedAction ?? (_onSelectionChangedAction = OnSelectionChanged);
        private Action OnBuyConfirmCallback => _onBuyConfirmCallback ?? (_onBuyConfirmCallback = OnBuyConfirm);

        protected override void Prepare() {
            base.Prepare();
            // The button starts disabled, and OnSelectionChanged enables it once an entry is set.
            _buyConfirmButton.SafeSetInteractable(false);
            OnSelectedCharacterChanged();
        }

        protected override void Activate() {
        }

        protected override void Deactivate() {
            _buyConfirmButton.SafeSetInteractable(false);
        }

        protected override void CleanUp() { }

        protected override void AdditionalRegister(bool toggle) {
            _buyConfirmButton.Listen(OnBuyConfirmCallback, toggle);
            _selectedCharacter.Listen(this, OnSelectedCharacterChangedAction, toggle);
            _selectedEntry.Listen(this, OnSelectionChangedAction, toggle);
            // Unregistering stops here, while registering also refreshes the selection for the
            // current character.
            if (!toggle) {
                return;
            }
            OnSelectedCharacterChanged();
        }

        private void OnSelectedCharacterChanged() {
            CharacterSheet character = _selectedCharacter.SafeGetObject();
            if (character.IsNull()) {
                return;
            }
            ArsenalModReward selectedReward = _selectedEntry.SafeGetObject()?.ModReward;
            // If the chosen entry already belongs to this character, look for an entry with the
            // same owner, weapon and base mod and select it. When none matches, the current
            // selection is left as it is.
            if (selectedReward != null && selectedReward.Owner == character) {
                WeaponModSheet selMod = selectedReward.BaseWeaponMod;
                WeaponSheet selWeapon = selectedReward.WeaponSheet;
                foreach (OutpostSaleEntry entry in _entries.GetValue) {
                    if (entry.ModReward.Owner != character
                        || entry.ModReward.WeaponSheet != selWeapon
                        || entry.ModReward.BaseWeaponMod != selMod) {
                        continue;
                    }
                    _selectedEntry.SafeSetObject(entry);
                    return;
                }
                return;
            }
            // Otherwise select the first entry owned by the character, or clear the selection if
            // the character has none.
            foreach (OutpostSaleEntry entry in _entries.GetValue) {
                if (entry.ModReward.Owner != character) {
                    continue;
                }
                _selectedEntry.SafeSetObject(entry);
                return;
            }
            _selectedEntry.SafeSetObject(null);
        }

        private void OnSelectionChanged() {
            ArsenalModReward reward = _selectedEntry.SafeGetObject()?.ModReward;
            if (reward == null) {
                _buyConfirmButton.SafeSetInteractable(false);
                return;;
            }
            CharacterSheet character = reward?.Owner;
            _selectedCharacter.SafeSetObject(character);
            // Without a confirm button, a chosen entry proceeds straight to the next state.
            if (_buyConfirmButton.IsNull()) {
                TryRequestNextState();
                return;
            }
            _buyConfirmButton.SafeSetInteractable(true);
        }

        private void OnBuyConfirm() {
            // Disabled first so that a second press cannot request the next state twice.
            _buyConfirmButton.SafeSetInteractable(false);
            // A missing entry counts as not purchasable, because the nullable result defaults to
            // false.
            if (!(_selectedEntry.SafeGetObject()?.CanPurchase).GetValueOrDefault()) {
                return;
            }
            TryRequestNextState();
        }
    }
}
