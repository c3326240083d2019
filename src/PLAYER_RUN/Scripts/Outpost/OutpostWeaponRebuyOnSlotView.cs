/*
 * Button on a weapon slot: when an optional state condition passes, it stores the slot's context
 * in the recipient reference and requests the next state. SetUp does nothing, so the button's look
 * does not depend on the slot.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostWeaponRebuyOnSlotView : WeaponDataUiElement
    {
        [SerializeField]
        private WeaponDataContextReference _recipient;
        [SerializeField]
        private Tools.GUI.LButton _button;

        [SerializeField]
        private StateActivator _activator;
        [SerializeField]
        private StateCondition _clickCondition;

        private System.Action _onClickAction;
        private System.Action OnClickAction => _onClickAction ?? (_onClickAction = OnClick);

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _button.Listen(OnClickAction, toggle);
        }

        protected override void SetUp(WeaponDataContext instance)
        {
        }

        private void OnClick()
        {
            // A null condition skips the check; a failing condition leaves both the recipient and
            // the state untouched.
            if (_clickCondition != null && !_clickCondition.TryCheckCondition())
            {
                return;
            }

            _recipient.SetObject(Current);
            _activator.RequestNextState();
        }
    }
}
