/*
 * Shows how many uses of the selected reroll remain, computed as the macro data's allowed maximum
 * minus the purse's spent count. The button spends one use and performs the reroll.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class RerollUsesLeftView : RerollUiElement
    {
        [SerializeField] 
        private MacroData _macro;
        [SerializeField] 
        private Purse _purse;
        [SerializeField] 
        private IntTarget _usesLeft;
        [SerializeField] 
        private BoolTarget _hasUsesLeft;
        [SerializeField] 
        private LButton _button;

        private Action _onUseAction;
        private Action OnUseAction => _onUseAction ??= OnUse;

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _button.Listen(OnUseAction, register);
        }

        protected override void SetUp(Reroll instance)
        {
            if (instance.IsNull() || _macro.IsNull() || _purse.IsNull())
            {
                _usesLeft.SafeSetValueIfChange(0);
                _hasUsesLeft.SafeSetValueIfChange(false);
                return;
            }

            int maxUses = _macro.RerollMaxUses(instance);
            int currentUses = _purse.GetUses(instance);

            int usesLeft = maxUses - currentUses;
            // A reroll is usable only when its implementation is valid and uses remain. A maximum
            // of 3 with 1 used shows 2 left, but an invalid reroll shows the same 2 while
            // reporting no uses left.
            bool hasUsesLeft = instance.Valid() && usesLeft > 0;

            _usesLeft.SafeSetValueIfChange(usesLeft);
            _hasUsesLeft.SafeSetValueIfChange(hasUsesLeft);
        }

        private void OnUse()
        {
            if (Current == null)
                return;
            // The use is recorded in the purse before the implementation runs.
            _purse.IncrementUses(Current);
            Current.Perform();
        }
    }
}
