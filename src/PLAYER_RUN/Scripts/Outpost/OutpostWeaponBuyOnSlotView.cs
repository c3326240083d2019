/*
 * Marks a weapon slot as a valid place to put the weapon from the selected outpost entry. A click
 * stores that slot in the recipient reference and advances a state machine. The slot is only valid
 * when a weapon entry is selected and the purse covers its price. After that, a context without an
 * owner qualifies only when it holds no sheet, and any other context qualifies only when its sheet
 * is the entry's weapon. The check reruns when the selected entry changes.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostWeaponBuyOnSlotView : WeaponDataUiElement
    {
        [SerializeField]
        private Purse _purse;
        [SerializeField]
        private OutpostEntryReference _selectedEntry;
        [SerializeField]
        private WeaponDataContextReference _recipient;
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

        protected override void SetUp(WeaponDataContext instance)
        {
            // No slot context, or no weapon in the selected entry, means there is nothing to place
            // here.
            if (instance == null || _selectedEntry.Object?.Weapon == null)
            {
                _target.SafeSetValue(false);
                return;
            }

            // With 40 coins against a price of 50 the option is hidden; coins equal to the price
            // allow it.
            if (_purse.Coins < _selectedEntry.Object.Price)
            {
                _target.SafeSetValue(false);
                return;
            }

            if (instance.owner.IsNull())
            {
                _target.SafeSetValue(instance.sheet == null);
                return;
            }

            bool isOnSameSlot = instance.sheet == _selectedEntry.Object.Weapon;
            _target.SafeSetValue(isOnSameSlot);
        }

        private void OnSelectionChanged()
        {
            SetUp(Current);
        }

        private void OnClick()
        {
            // Without a condition every click goes through; with one, it must pass before the slot
            // is stored and the next state is requested.
            if (_clickCondition != null && !_clickCondition.TryCheckCondition())
            {
                return;
            }

            _recipient.SetObject(Current);
            _activator.RequestNextState();
        }
    }
}
