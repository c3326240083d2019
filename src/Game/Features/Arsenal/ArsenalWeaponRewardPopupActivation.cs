/*
 * Mirrors the reward shown by this element into a shared reward reference, where a popup can read
 * it, and keeps that registration in step with a popup trigger. The trigger's state is passed as
 * the registration flag. When the shown reward changes, the previously registered reward is first
 * registered with false and then dropped.
 */
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalWeaponRewardPopupActivation))]
    internal class ArsenalWeaponRewardPopupActivation : ArsenalWeaponRewardUiElement
    {
        [SerializeField] PopupTrigger _trigger = default;
        [SerializeField] ArsenalWeaponRewardReference _popupReward = default;

        /// <summary>
        /// Built once so listening and unlistening use one delegate instance.
        /// </summary>
        Action<bool> _onPopupTriggerCallback;
        ArsenalWeaponReward _registered;

        Action<bool> OnPopupTriggerCallback => _onPopupTriggerCallback ?? (_onPopupTriggerCallback = OnPopupTrigger);

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _trigger.Listen(OnPopupTriggerCallback, toggle);
            // Syncs the reference right away, with false, instead of waiting for the trigger to
            // fire.
            OnPopupTrigger(false);
        }

        protected override void SetUp(ArsenalWeaponReward reward)
        {
            OnPopupTrigger(false); // <= reward wil be sent to popup only upon trigger
        }

        void OnPopupTrigger(bool toggle)
        {
            ArsenalWeaponReward reward = Current;
            if (_registered != Current)
            {
                _popupReward.RegisterObject(_registered, false);
                _registered = null;
            }

            if (reward == null) return;

            _popupReward.RegisterObject(reward, toggle);
            _registered = reward;
        }
    }
}
