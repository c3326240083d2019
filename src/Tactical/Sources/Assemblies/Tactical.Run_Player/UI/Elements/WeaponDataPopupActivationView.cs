/*
 * Keeps the shared popup weapon reference in step with this element's current weapon context. When
 * the popup trigger fires it registers the current context with the trigger state, first dropping
 * any previously registered context that no longer matches.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponDataPopupActivationView : WeaponDataUiElement
    {
        [SerializeField] private PopupTrigger _trigger = null;
        [SerializeField] private WeaponDataContextReference _popupWeapon = null;

        private Action<bool> _onPopupTriggerCallback = null;
        private WeaponDataContext _registered = null;

        /// <summary>
        /// Cached so the same delegate is handed to the trigger when listening and when stopping.
        /// </summary>
        private Action<bool> OnPopupTriggerCallback => _onPopupTriggerCallback ?? (_onPopupTriggerCallback = OnPopupTrigger);

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);

            _trigger.Listen(OnPopupTriggerCallback, toggle);

            // Syncs the registration as if the popup were closed.
            OnPopupTrigger(false);
        }

        protected override void SetUp(WeaponDataContext Sheet) => OnPopupTrigger(false);

        private void OnPopupTrigger(bool toggle)
        {
            WeaponDataContext current = Current;

            if (_registered != Current)
            {
                _popupWeapon.RegisterObject(_registered, false);
                _registered = null;
            }

            if (current == null)
                return;

            _popupWeapon.RegisterObject(current, toggle);
            _registered = current;
        }       
    }
}
