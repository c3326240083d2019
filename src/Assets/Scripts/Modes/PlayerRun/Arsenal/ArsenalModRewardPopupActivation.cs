/*
 * Keeps the popup reward reference pointed at the reward currently shown and passes the popup
 * trigger's state to it. Whenever the trigger fires, the shown reward changes or listening is
 * toggled, OnPopupTrigger unregisters a stale reward before registering the current one.
 */
using Rentetor.Tools.GUI.Popups;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalModRewardPopupActivation))]
    class ArsenalModRewardPopupActivation : ArsenalModRewardUiElement
    {
        [SerializeField]
        private PopupTrigger _trigger;

        [SerializeField]
        private ArsenalModRewardReference _popupReward;

        private Action<bool> _onPopupTriggerCallback;
        /// <summary>
        /// Cached so the same delegate instance is given to Listen both when registering and when
        /// unregistering.
        /// </summary>
        private Action<bool> OnPopupTriggerCallback => _onPopupTriggerCallback ?? (_onPopupTriggerCallback = OnPopupTrigger);

        ArsenalModReward _registered = null;

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _trigger.Listen(OnPopupTriggerCallback, toggle);
            OnPopupTrigger(false);
        }

        protected override void SetUp(ArsenalModReward reward)
        {
            OnPopupTrigger(false);
        }

        private void OnPopupTrigger(bool toggle)
        {
            ArsenalModReward reward = Current;
            // Only a reward that differs from Current is unregistered. When there is no current
            // reward, nothing is registered afterwards and _registered stays null.
            if(_registered != Current)
            {
                _popupReward.RegisterObject(_registered, false);
                _registered = null;
            }

            if(reward == null)
                return;

            _popupReward.RegisterObject(reward, toggle);
            _registered = reward;
        }
    }
}
