/*
 * Settles the rewards at the end of a full run in one step, with no waiting. ApplyRewards syncs
 * the completed campaign and region lists, fills the EndRunContext per character and per region,
 * refills _playerTeam and records the campaign result. It then credits mission, region and coin
 * rewards into MacroData and writes each count and amount to its display target. Tokens come from
 * the run's token rewards plus each team member's medals, and _playerTeam has to be filled before
 * the token loop reads it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.ValueTarget;

using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.PlayerRun.Narration;

using Values;

namespace Rentetor.ValleLia.PlayerRun {
    internal class InitEndFullRunTransition : TransitionView {
        [SerializeField]
        private VictoryEndRunCondition _victoryCondition = default;
        [SerializeField]
        private TrueEndingCombatCondition _trueEndingCombatCondition = default;

        [SerializeField]
        private FullRunData _fullRun = default;
        [SerializeField]
        private FullRunStructure _fullRunStructure = default;
        [SerializeField]
        private CampaignRunData _lastCampaign = default;
        [SerializeField]
        private MacroData _macro = default;
        [SerializeField]
        private PartySaveData _party = default;
        [SerializeField]
        private Purse _purse = default;
        /// <summary>
        /// Tokens granted per assigned medal. SafeGetOrDefault(1) makes an unset reference count
        /// one token per medal.
        /// </summary>
        [SerializeField]
        private IntValueRef _medal2TokenConvertRatio = default;

        [SerializeField]
        private EndRunContext _context = default;
        [SerializeField]
        private BoolTarget _isVictoryTarget = default;

        [SerializeField]
        private BoolTarget _isTrueEndingTarget = default;
        [SerializeField]
        private IntTarget _regionCompletedCount = default;
        [SerializeField]
        private IntTarget _regionCreditsReward = default;
        [SerializeField]
        private IntTarget _missionCompletedCount = default;
        [SerializeField]
        private IntTarget _missionCreditsReward = default;
        [SerializeField]
        private IntTarget _coinCount = default;
        [SerializeField]
        private IntTarget _coinCreditsReward = default;

        [SerializeField]
        private CharacterList _playerTeam = default;
        [SerializeField]
        private CampaignSheetList _campaigns = default;
        [SerializeField]
        private RegionSheetList _regions = default;

        protected override IEnumerator GetRun() {
            ApplyRewards();
            yield break;
        }

        private void ApplyRewards() {
            // SetupContext reads completedRegions, so it has to run inside this block while the
            // pooled list is still held.
            using (PoolableList<CampaignSheet>.Pool(out var completedCampaigns))
            using (PoolableList<RegionSheet>.Pool(out var completedRegions)) {
                _fullRun.FillCompletedCampaigns(completedCampaigns);
                _campaigns.SafeSynchronize(completedCampaigns);

                _fullRun.FillCompletedRegions(completedRegions);
                _regions.SafeSynchronize(completedRegions);

                SetupContext(completedRegions);

                // Cleared before filling so that members from an earlier run do not remain; the
                // medal token loop below reads this list.
                _playerTeam.Clear();
                _party.FillPlayerCharacters(_playerTeam);

                var isVictory = GetVictory(out bool isTrueEnding);
                _isVictoryTarget.SafeSetValue(isVictory);
                _isTrueEndingTarget.SafeSetValue(isTrueEnding);

                var missionCredits = GetMissionCreditsRewards(out var missionCompleted);
                _missionCompletedCount.SafeSetValue(missionCompleted);
                _missionCreditsReward.SafeSetValue(missionCredits);

                var regonCredits = GetRegionCreditsRewards(out var regionCompleted);
                _regionCompletedCount.SafeSetValue(regionCompleted);
                _regionCreditsReward.SafeSetValue(regonCredits);
            }

            using (PoolableDictionary<string, int>.Pool(out var tokens)) {
                // Run token rewards and medal tokens are added in separate calls, so a character
                // id found in both gets two AddToken calls. Example: 3 assigned medals at ratio 2
                // add 6 tokens for that character.
                foreach (var pair in _fullRun.FillTokenRewards(tokens)) _macro.AddToken(pair.Key, pair.Value);
                foreach (var character in _playerTeam.GetValue) _macro.AddToken(character.UniqueId, _party.TotalAssignedMedals(character) * _medal2TokenConvertRatio.SafeGetOrDefault(1));
            }

            var cointCredits = ConvertCoinToCredits(out var coinCount);
            _coinCount.SafeSetValue(coinCount);
            _coinCreditsReward.SafeSetValue(cointCredits);
        }

        /// <summary>
        /// CompletedRegionCount is set before the loop because it bounds the region indices 0 to
        /// count-1 filled for each character. Each entry is read, changed and written back through
        /// the indexer.
        /// </summary>
        private void SetupContext(List<RegionSheet> regions) {
            _context.Clear();
            _context.CompletedRegionCount = regions.Count;

            using (PoolableList<CharacterSheet>.Pool(out var playerCharacters)) {
                _party.FillPlayerCharacters(playerCharacters);
                foreach (var character in playerCharacters) {
                    var characterContext = _context[character];
                    characterContext.MedalsCount = _party.TotalAssignedMedals(character);
                    _context[character] = characterContext;

                    for (int i = 0; i < _context.CompletedRegionCount; i++) {
                        var wasAlive = _fullRun.GetWasAliveWhenBossDie(character.UniqueId, i);
                        var regionContext = _context[character, i];
                        regionContext.WasAliveWhenBossDie = wasAlive;
                        _context[character, i] = regionContext;
                    }
                }
            }

            // Fires once, after every entry is written, so listeners see the complete context.
            _context.CallUpdateCallback();
        }

        /// <summary>
        /// Records a win or a loss for the last campaign in MacroData, and isTrueEnding can be true
        /// only on a victory. The campaign is marked completed only when it is won and a next
        /// campaign can be unlocked. With no last campaign an error is logged and both results are
        /// false.
        /// </summary>
        private bool GetVictory(out bool isTrueEnding) {
            isTrueEnding = false;
            if (!_lastCampaign.TryGetCampaign(out var currentCampaign)) {
                Debug.LogError($"There is no lastCampaign", this);
                return false;
            }

            bool isVictory = _victoryCondition.IsValid();
            if (isVictory) {
                _macro.IncrementCampaignWin(currentCampaign.UniqueId);
            }
            else {
                _macro.IncrementCampaignLosses(currentCampaign.UniqueId);
            }

            isTrueEnding = isVictory && _trueEndingCombatCondition.IsValid;

            if (!isVictory || !_macro.TryGetNextUnlockCampaign(currentCampaign, out _)) {
                return isVictory;
            }

            _macro.SetCampaignCompleted(currentCampaign.UniqueId);
            return isVictory;
        }

        /// <summary>
        /// Credits are added to MacroData here, so calling this again would add them a second time.
        /// </summary>
        private int GetRegionCreditsRewards(out int regionCompletedCount) {
            var credits = _fullRun.GetRegionRewardCredits(out regionCompletedCount);
            _macro.AddCredits(credits);
            return credits;
        }

        private int GetMissionCreditsRewards(out int missionCompletedCount) {
            var credits = _fullRun.GetMissionRewardCredits(out missionCompletedCount);
            _macro.AddCredits(credits);
            return credits;
        }

        /// <summary>
        /// A zero or negative coin count gives 0 credits and adds nothing. Otherwise
        /// FullRunStructure decides how many credits the coins are worth.
        /// </summary>
        private int ConvertCoinToCredits(out int coinCount) {
            coinCount = _purse.Coins;
            if (coinCount <= 0) {
                return 0;
            }

            var credits = _fullRunStructure.ConvertCoinToCredit(coinCount);
            _macro.AddCredits(credits);
            return credits;
        }
    }
}
