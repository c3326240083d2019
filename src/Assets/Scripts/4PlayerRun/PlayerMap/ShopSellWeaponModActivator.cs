/*
 * Moves the state machine on as soon as the weapon-mod context reference holds a context with a
 * mod. It listens on that reference in addition to the base registration, and every change
 * re-checks the condition before calling RequestNextState.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class ShopSellWeaponModActivator : StateActivator
    {
        [SerializeField] private WeaponModContextReference _toSelReference;
        private System.Action _onSelectionChangedAction;
        private System.Action OnSelectionChangedAction => _onSelectionChangedAction ?? (_onSelectionChangedAction = OnSelectionChanged);

        protected override void AdditionalRegister(bool toggle) {
            base.AdditionalRegister(toggle);
            _toSelReference.Listen(this, OnSelectionChangedAction, toggle);
        }

        private void OnSelectionChanged() {
            if (!CheckCondition()) {
                return;
            }
            RequestNextState();
        }

        private bool CheckCondition() {
            // A missing context or mod makes this false.
            return _toSelReference.SafeGetObject()?.Mod?.Safe() != null;
        }
    }
}
