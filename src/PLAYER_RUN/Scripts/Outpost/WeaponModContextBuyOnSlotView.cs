/*
 * Marks a weapon mod slot as a valid target for the selected outpost entry and advances a state
 * machine when it is clicked. A slot qualifies only when a weapon entry is selected, the slot
 * holds no mod, the purse covers the entry's price, and the slot's weapon is that same weapon. The
 * check reruns when the selected entry changes. Unlike the weapon slot variant, a click stores
 * nothing and only requests the next state.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class WeaponModContextBuyOnSlotView : WeaponModContextUiElement
    {
        [SerializeField]
        private Purse _purse;
        [SerializeField]
        private OutpostEntryReference _selectedEntry;
        [SerializeField]
        private Tools.ValueTarget.BoolTarget _target;

        [SerializeField]
        private Tools.GUI.LButton _button;

        [SerializeField]
        private StateActivator _activator;
        [SerializeField]
        private StateCondition _clickCondition;

        private System.Action _onSelectionChangedAction;
        /// <summary>
        /// Cached so listening and unlistening pass the same delegate instances.
        /// </summary>
        private System.Action OnSelectionChangedAction => _onSelectionChangedAction ?? (_onSelectionChangedAction = OnSelectionChanged);
        private System.Action _onClickAction;
        private System.Action OnClickAction => _onClickAction ?? (_onClickAction = OnClick);

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _selectedEntry.Listen(this, OnSelectionChangedAction, toggle);
            _button.Listen(OnClickAction, toggle);
        }

        protected override void SetUp(WeaponModContext instance)
        {
            // A slot that already holds a mod is rejected here, before coins are checked.
            if (instance == null || _selectedEntry.Object?.Weapon == null || ObjectExtensions.IsNotNull(instance.Mod))
            {
                _target.SafeSetValue(false);
                return;
            }

            // Coins equal to the price pass, and one coin short fails.
            if (_purse.Coins < _selectedEntry.Object.Price)
            {
                _target.SafeSetValue(false);
                return;
            }

            bool isOnSameWeapon = instance.Weapon == _selectedEntry.Object.Weapon;
            _target.SafeSetValue(isOnSameWeapon);
        }

        private void OnSelectionChanged()
        {
            SetUp(Current);
        }

        private void OnClick()
        {
            // A null condition lets every click through.
            if (_clickCondition != null && !_clickCondition.TryCheckCondition())
            {
                return;
            }

            _activator.RequestNextState();
        }
    }
}
