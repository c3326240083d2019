/*
 * Runs an outpost shop screen as a state in a state machine, letting the player buy weapons or
 * medals for a chosen recipient and sell weapon mods for coins. The selection and recipient
 * references call back into the controller, which rechecks the buy and sell buttons on each
 * change. A recipient with no character sheet stands for the shared inventory, so weapons go there
 * and medals cannot be bought. Buying grants the item and then takes the price from the purse.
 * Selling refunds the price, strips the mod from its owner and drops the entry from the sale list,
 * and the purse label is rewritten after each coin change.
 */
using System;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
[Obsolete("Use ShopBuyController instead.")]
internal class OutpostController : StateController
{
    [SerializeField] private PartySaveData _playerParty;
    [SerializeField] private StrategicMapContext _strategicMapContext;
    [SerializeField] private Characteristic _maxAmmo;
    [SerializeField] private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;
    [SerializeField] private Inventory _inventory;
    [SerializeField] private Purse _purse;

    [SerializeField] private ArsenalCharacterEntryReference _recipient;
    [SerializeField] private TextMeshProUGUI _recipientText;

    [SerializeField] private OutpostEntryReference _selectedEntry;
    [SerializeField] private Missions.MissionRewardType _medalRewardType;
    [SerializeField] private Button _buyButton;

    [SerializeField] private OutpostSaleEntryList _sellableEntries;
    [SerializeField] private OutpostSaleEntryReference _saleEntry;
    [SerializeField] private Button _sellButton;

    [SerializeField] private TextMeshProUGUI _purseText;

    [SerializeField] private TextMeshProUGUI _cannotUseWeaponText;
    [SerializeField] private WeaponMasteryTable _weaponMasteryTable;
    [SerializeField] private AbilitiesTable _abilitiesTable;

    private Action _onSelectionChangedAction;
    /// <summary>
    /// Each handler delegate is built once and cached, so every Listen call receives the same
    /// instance rather than a fresh one.
    /// </summary>
    private Action OnSelectionChangedAction => _onSelectionChangedAction ?? (_onSelectionChangedAction = OnSelectionChanged);
    private Action _onRecipientChangedAction;
    private Action OnRecipientChangedAction => _onRecipientChangedAction ?? (_onRecipientChangedAction = OnRecipientChanged);
    private UnityAction _onBuyAction;
    private UnityAction OnBuyAction => _onBuyAction ?? (_onBuyAction = OnBuy);
    private UnityAction _onSellAction;
    private UnityAction OnSellAction => _onSellAction ?? (_onSellAction = OnSell);

    protected override void Activate()
    {
        SetPurse();
        SetBuyButtonInteractable();
    }

    protected override void CleanUp() { }

    protected override void Deactivate()
    {
        _buyButton.interactable = false;
        _strategicMapContext.AfterOutpost();
    }

    protected override void AdditionalRegister(bool toggle)
    {
        // The same toggle value is passed to all five subscriptions, so they are switched
        // together.
        _selectedEntry.Listen(this, OnSelectionChangedAction, toggle);
        _saleEntry.Listen(this, OnSelectionChangedAction, toggle);
        _recipient.Listen(this, OnRecipientChangedAction, toggle);
        _buyButton.Listen(OnBuyAction, toggle);
        _sellButton.Listen(OnSellAction, toggle);
    }

    private void OnSelectionChanged()
    {
        SetBuyButtonInteractable();
        SetSellButtonInteractable();
    }

    private void OnRecipientChanged()
    {
        SetSellableEntries();
        SetBuyButtonInteractable();
        SetSellButtonInteractable();
        // A null recipient and a recipient without a sheet both get the inventory label; only a
        // sheet supplies a character name.
        _recipientText.text = _recipient.Object?.sheet == null ? "From Inventory" : _recipient.Object.sheet.DisplayName + "'s equipment";
    }

    private void SetBuyButtonInteractable()
    {
        // Buying needs a purchasable selection priced at or below the current coins, a recipient,
        // mastery of any weapon, and either a character sheet or a non-medal reward; e.g. a price
        // of 120 against 100 coins keeps the button off.
        var isValid = _selectedEntry.Object != null
                      && _selectedEntry.Object.CanPurchase
                      && _selectedEntry.Object.Price <= _purse.Coins
                      && _recipient.Object != null
                      && (_recipient.Object.sheet != null
                       || _selectedEntry.Object.Reward?.RewardType != _medalRewardType)
                      && HasWeaponMastery();

        // The warning appears only for a weapon offered to a character who fails the mastery
        // check, reading like "<name> cannot use <system>s".
        if (_selectedEntry.Object?.Weapon != null && _recipient.Object?.sheet != null && !HasWeaponMastery())
        {
            var text = _recipient.Object.sheet.DisplayName + " cannot use " + _selectedEntry.Object.Weapon.System.DisplayName + "s";
            _cannotUseWeaponText.SafeSetText(text);
            _cannotUseWeaponText.SafeSetEnabled(true);
        }
        else
        {
            _cannotUseWeaponText.SafeSetText(null);
            _cannotUseWeaponText.SafeSetEnabled(false);
        }

        _buyButton.interactable = isValid;
    }

    private bool HasWeaponMastery()
    {
        // Inventory recipients and non-weapon entries pass automatically, so mastery only
        // restricts weapons bought for a character.
        if (_recipient.Object?.sheet == null || _selectedEntry.Object?.Weapon == null)
            return true;
        // The pooled list is filled with the character's abilities and goes back to the pool when
        // the using block ends.
        using (var _ = PoolableList<Ability>.Pool())
        {
            _playerParty.FillAbilities(_recipient.Object.sheet, _abilitiesTable, _.List);
            return _weaponMasteryTable.CanUse(_selectedEntry.Object.Weapon, _recipient.Object.sheet, _.List);
        }
    }

    private void SetSellButtonInteractable()
    {
        var isValid = _saleEntry.Object != null;
        _sellButton.interactable = isValid;
    }

    private void SetSellableEntries()
    {
        _sellableEntries.Clear();
        // The sale selection is reset along with the list before TryRequestNextState is called.
        _saleEntry.SetObject(null);
        TryRequestNextState();
    }

    private void OnBuy()
    {
        // The button is switched off before granting and comes back on only through a later
        // recheck from Activate, a selection change or a recipient change.
        _buyButton.interactable = false;
        // Medals are checked first; the buy check allows medal purchases only when the recipient
        // has a sheet, so AddMedal gets a real sheet.
        if (_selectedEntry.Object.Reward != null && _selectedEntry.Object.Reward.RewardType == _medalRewardType)
        {
            _playerParty.AddMedal(_recipient.Object.sheet, _selectedEntry.Object.Reward.RewardAmount);
        }
        else if (_recipient.Object.sheet != null)
        {
            // The slot returned by AddWeapon tells the ammo setup which equipped weapon to fill,
            // so these two calls must stay in this order.
            var slot = _playerParty.AddWeapon(_recipient.Object.sheet, _selectedEntry.Object.Weapon, _inventory);
            _playerParty.InitWeaponStartingAmmo(_recipient.Object.sheet, _selectedEntry.Object.Weapon, slot, _maxAmmo, _characteristicWeaponModifiersFactory);
        }
        else
        {
            _inventory.AddWeapon(_selectedEntry.Object.Weapon);
        }

        // There is no price recheck here; the buy button's check against the purse is what keeps
        // the price within the coins held.
        _purse.RemoveCoins(_selectedEntry.Object.Price);
        _selectedEntry.Object.Purchase();
        SetPurse();

        SetSellableEntries();
    }

    private void SetPurse()
    {
        _purseText.text = $"{_purse.Coins} Coins";
    }

    private void OnSell()
    {
        // The reward is read before the entry is removed, so its owner, slot and mod are still at
        // hand for RemoveWeaponMod.
        var reward = _saleEntry.Object.ModReward;
        _purse.AddCoins(_saleEntry.Object.Price);
        _playerParty.RemoveWeaponMod(reward.Owner, reward.BaseWeaponData.slotId, reward.BaseWeaponMod);
        SetPurse();
        // The sold entry leaves the list and the selection is cleared, so the same entry is not
        // sold twice through this reference.
        _sellableEntries.Remove(_saleEntry.Object);
        _saleEntry.SetObject(null);
    }
}
}
