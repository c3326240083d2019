/*
 * Shows the price of an outpost sale entry and whether it has been bought, with 0 and false when
 * there is no entry. It reapplies the current entry through SetInstance whenever the purse reports
 * an update.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostSaleEntryPriceView : OutpostSaleEntryUiElement
    {
        [SerializeField]
        private Purse _purse;
        [SerializeField]
        private IntTarget _price;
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

        protected override void SetUp(OutpostSaleEntry entry)
        {
            int price = entry?.Price ?? 0;
            _price.SafeSetValue(price);
            _purchased.SafeSetValue(entry != null && entry.Purchased);
        }

        private void OnChange()
        {
            SetInstance(Current);
        }
    }
}
