/*
 * Shows the price of the next max-uses upgrade for the selected reroll, whether the top level is
 * reached, and whether the macro credits cover the price. The button buys the upgrade through the
 * macro data, and each macro update re-runs SetUp on the current reroll so the display follows
 * changes in credits and level.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class RerollPriceView : RerollUiElement
    {
        [SerializeField] 
        private MacroData _macro;
        [SerializeField] 
        private IntTarget _price;
        [SerializeField] 
        private BoolTarget _maxLevel;
        [SerializeField] 
        private BoolTarget _canBuy;
        [SerializeField] 
        private LButton _button;

        private Action _onBuyAction;
        /// <summary>
        /// Caching the delegate passes one instance to both the register and unregister calls, and
        /// avoids building a new delegate each time.
        /// </summary>
        private Action OnBuyAction => _onBuyAction ??= OnBuy;
        private Action _onMacroUpdateAction;
        private Action OnMacroUpdateAction => _onMacroUpdateAction ??= OnMacroUpdate;

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _button.Listen(OnBuyAction, register);
            _macro.RegisterUpdateCallback(OnMacroUpdateAction, register);
        }

        protected override void SetUp(Reroll instance)
        {
            if (instance.IsNull() || _macro.IsNull())
            {
                _price.SafeSetValueIfChange(0);
                _maxLevel.SafeSetValueIfChange(false);
                return;
            }

            // A missing next price marks the top level and blocks buying. Otherwise, a price of 40
            // with 50 credits makes canBuy true, and with 30 credits it is false.
            bool noPrice = _macro.TryGetNextRerollPrice(instance, out int price) == false;
            _price.SafeSetValueIfChange(price);
            _maxLevel.SafeSetValueIfChange(noPrice);
            _canBuy.SafeSetValueIfChange(noPrice == false && price <= _macro.Credits);
        }

        private void OnBuy()
        {
            if (Current == null)
                return;
            // SetUp is not called here; the display refreshes when the macro data raises its
            // update callback.
            _macro.IncrementRerollMaxUses(Current);
        }

        private void OnMacroUpdate()
        {
            SetUp(Current);
        }
    }
}
