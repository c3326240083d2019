/*
 * UI element that sets a bool target to whether the campaign it shows is the same sheet as the one
 * held by a campaign reference. It listens to the reference and runs SetUp again when the
 * reference changes.
 */
using System;

using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.ValueTarget;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    public class EqualsReferenceCampaignView : CampaignSheetUiElement
    {
        [SerializeField] private CampaignSheetReference _reference = default;
        [SerializeField] private BoolTarget _isEquals = default;
        private Action _onChangeCallback = default;
        /// <summary>
        /// The delegate is created once and reused, so registering and unregistering pass the same
        /// instance.
        /// </summary>
        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _reference.Listen(this, OnChangeCallback, register);
        }

        protected override void SetUp(CampaignSheet instance)
        {
            // Both sides go through Safe() before the comparison, so they are compared in the same
            // form.
            instance = instance.Safe();
            var cmp = _reference?.SafeGetObject().Safe();
            _isEquals.SafeSetValue(instance == cmp);
        }

        /// <summary>
        /// Re-applies the current campaign, so the equality is computed again against the new
        /// reference value.
        /// </summary>
        private void OnChange() => SetInstance(Current);
    }
}
