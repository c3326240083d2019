/*
 * Plays the end-of-run campaign step. It records a win or a loss for the current campaign, and
 * only on a victory that unlocks a next campaign does it show the unlock message and then mark the
 * current campaign completed. With no current campaign it ends at once and records nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Localization;

using Rentetor.ValleLia;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.EndRun;

namespace Rentetor.ValleLia.PlayerRun {
    internal class EndRunUnlockCampaignTransition : TransitionView {
        /// <summary>
        /// Placeholder key used in _format; it must match the name inside the braces for the
        /// campaign name to appear in the message.
        /// </summary>
        private const string CampaignUnlock = "UnlockCampaign";

        [SerializeField, TextArea]
        private string _format = "Vous avez dévérouillé la campagne \"{UnlockCampaign}\".";
        [SerializeField]
        private VictoryEndRunCondition _victoryCondition = default;
        [SerializeField]
        private CampaignRunData _campaign = default;
        [SerializeField]
        private MacroData _macro = default;
        [SerializeField]
        private AnimatedTextView _rewardView = default;

        protected override IEnumerator GetRun() {
            if (!_campaign.TryGetCampaign(out var currentCampaign)) {
                yield break;
            }

            bool isVictory = _victoryCondition.IsValid();
            if (isVictory) {
                _macro.IncrementCampaignWin(currentCampaign.UniqueId);
            }
            else {
                _macro.IncrementCampaignLosses(currentCampaign.UniqueId);
            }

            if (!isVictory || !_macro.TryGetNextUnlockCampaign(currentCampaign, out var nextCampaign)) {
                yield break;
            }

            UpdateText(nextCampaign);
            _rewardView.SafeSetLastSibling();
            // Completion is stored only after the reward text has finished appearing.
            yield return _rewardView.RunAppearTransition();
            _macro.SetCampaignCompleted(currentCampaign.UniqueId);
        }

        private void UpdateText(CampaignSheet nextCampaign) {
            using (var scope = PoolableDictionary<string, object>.Pool()) {
                var dict = scope.Dictionary;
                dict.Add(CampaignUnlock, nextCampaign.DisplayName);
                var message = _format.LFormatSmart(dict);
                _rewardView.SetText(message);
            }
        }
    }
}
