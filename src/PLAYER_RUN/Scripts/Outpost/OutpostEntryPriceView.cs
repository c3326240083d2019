/*
 * Publishes an outpost entry's price state into UI targets: the current and base price, the
 * reduction between them, whether the purse covers the price, whether the entry can be bought and
 * whether it has been bought. It listens to the purse, so a coin update reapplies the current
 * entry through SetInstance and recomputes every target.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryPriceView : OutpostEntryUiElement
    {
        [SerializeField]
        private Purse _purse;
        [SerializeField]
        private IntTarget _price;
        [SerializeField]
        private IntTarget _basePrice;
        [SerializeField]
        private IntTarget _reduction;
        [SerializeField]
        private BoolTarget _hasReduction;
        [SerializeField]
        private BoolTarget _canPay;
        [SerializeField]
        private BoolTarget _canPurchase;
        [SerializeField]
        private BoolTarget _purchased;

        private Action _onChangeCallback;

        /// <summary>
        /// Cached so registering and unregistering with the purse pass the same delegate instance.
        /// </summary>
        private Action OnChangeCallback => _onChangeCallback ??= OnChange;

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _purse.RegisterUpdateCallback(OnChangeCallback, register);
        }

        protected override void SetUp(OutpostEntry instance)
        {
            int price = instance?.Price ?? 0;
            _price.SafeSetValue(price);

            int basePrice = instance?.BasePrice ?? 0;
            _basePrice.SafeSetValue(basePrice);

            // A base of 120 and a price of 90 give a reduction of 30; a price at or above the base
            // gives zero or less, so the reduction flag is false.
            int reduction = basePrice - price;
            _reduction.SafeSetValue(reduction);
            _hasReduction.SafeSetValue(reduction > 0);

            // With no entry the price is 0, so this compares 0 to the coins; canPurchase below
            // still requires an entry.
            bool canPay = price <= _purse.Coins;
            _canPay.SafeSetValue(canPay);

            bool canPurchase = instance != null && canPay && instance.CanPurchase;
            _canPurchase.SafeSetValue(canPurchase);

            _purchased.SafeSetValue(instance != null && instance.Purchased);
        }

        private void OnChange()
        {
            SetInstance(Current);
        }
    }
}
