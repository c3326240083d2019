/*
 * Shows a campaign's win, loss and try counts from macro data as culture-formatted text. Whenever
 * the macro data reports an update, it re-applies the current campaign sheet so the counts are
 * read again.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignSheetStatsView : CampaignSheetUiElement
    {
        [SerializeField] private MacroData _macro = default;
        [SerializeField] private RentetorText _wins = default;
        [SerializeField] private RentetorText _losses = default;
        [SerializeField] private RentetorText _tries = default;

        /// <summary>
        /// Created on first access and then reused, so registering and unregistering pass the same
        /// delegate.
        /// </summary>
        private Action _onMacroChangeCallback;
        private Action OnMacroChangeCallback => _onMacroChangeCallback ??= () => OnMacroChange();

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
        }

        protected override void SetUp(CampaignSheet instance)
        {
            // If any label or the sheet is missing, it returns before reading counters, so the
            // labels keep the text they showed before.
            if (_wins == null || _losses == null || _tries == null || instance == null)
            {
                return;
            }

            int wins = _macro.GetCampaignWins(instance.UniqueId);
            int losses = _macro.GetCampaignLosses(instance.UniqueId);
            int tries = _macro.GetCampaignTries(instance.UniqueId);
            int giveup = _macro.GetCampaignGiveup(instance.UniqueId);

            _wins.SetText(wins.ToCulture());
            _losses.SetText(losses.ToCulture());
            _tries.SetText(tries.ToCulture());
        }

        private void OnMacroChange()
        {
            SetInstance(Current);
        }
    }
}
