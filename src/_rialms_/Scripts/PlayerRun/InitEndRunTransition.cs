/*
 * Settles the rewards at the end of a single campaign run in one step. ApplyRewards fills the
 * EndRunContext from the campaign save, refills _playerTeam, records the campaign result and
 * exposes the current campaign. It then credits mission rewards, the sell value of the inventory
 * weapons and converted coins into MacroData, writing each count and amount to its display target.
 * Finally it merges the campaign's token rewards with the medal tokens per character and adds each
 * total once.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.ValueTarget;

using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Outpost;

using Values;

namespace Rentetor.ValleLia.PlayerRun {
    internal class InitEndRunTransition : TransitionView {
        [SerializeField]
        private VictoryEndRunCondition _victoryCondition = default;

        [SerializeField]
        private CampaignRunData _campaign = default;
        [SerializeField]
        private MacroData _macro = default;
        [SerializeField]
        private PartySaveData _party = default;
        [SerializeField]
        private Inventory _inventory = default;
        [SerializeField]
        private OutpostItemPricesTable _priceTable = default;
        [SerializeField]
        private Purse _purse = default;
        [SerializeField]
        private IntValueRef _medal2TokenConvertRatio = default;

        [SerializeField]
        private EndRunContext _context = default;
        [SerializeField]
        private BoolTarget _isVictoryTarget = default;
        [SerializeField]
        private IntTarget _totalCreditsReward = default;
        [SerializeField]
        private IntTarget _missionCompletedCount = default;
        [SerializeField]
        private IntTarget _missionCreditsReward = default;
        [SerializeField]
        private IntTarget _coinCount = default;
        [SerializeField]
        private IntTarget _coinCreditsReward = default;
        [SerializeField]
        private IntTarget _weaponSoldeCount = default;
        [SerializeField]
        private IntTarget _weaponSoldeCreditsReward = default;

        [SerializeField]
        private CharacterList _playerTeam = default;
        [SerializeField]
        private CampaignSheetReference _currentCampaign = default;

        protected override IEnumerator GetRun() {
            ApplyRewards();
            yield break;
        }

        private void ApplyRewards() {
            SetupContext();

            _playerTeam.Clear();
            _party.FillPlayerCharacters(_playerTeam);

            var isVictory = GetCampaignVictory(out var currentCampaign);
            _isVictoryTarget.SafeSetValue(isVictory);
            _currentCampaign.SetObject(currentCampaign);
            // The total is only shown here. Unlike the mission, weapon and coin amounts, it is not
            // added to MacroData in this method.
            var totalCredits = _campaign.GetTotalRewardCredits();
            _totalCreditsReward.SafeSetValue(totalCredits);

            var missionCreditsReward = GetMissionCreditsRewards(out var missionCompleted);
            _missionCompletedCount.SafeSetValue(missionCompleted);
            _missionCreditsReward.SafeSetValue(missionCreditsReward);

            var weaponCreditsReward = SellAllInventoryWeapons(out var weaponSoldeCount);
            _weaponSoldeCount.SafeSetValue(weaponSoldeCount);
            _weaponSoldeCreditsReward.SafeSetValue(weaponCreditsReward);

            var cointCredits = ConvertCoinToCredits(out var coinCount);
            _coinCount.SafeSetValue(coinCount);
            _coinCreditsReward.SafeSetValue(cointCredits);

            GetTokens();
        }

        /// <summary>
        /// The region count is the last completed index plus one, so index 2 means regions 0, 1 and
        /// 2, a count of three. With no completed region the count stays as Clear left it. The
        /// per-region loop reads that count, so it must be set first.
        /// </summary>
        private void SetupContext() {
            _context.Clear();
            if (_campaign.TryGetLastRegionComplete(out var lastCompletedRegion)) {
                _context.CompletedRegionCount = (lastCompletedRegion + 1);
            }

            using (PoolableList<CharacterSheet>.Pool(out var playerCharacters)) {
                _party.FillPlayerCharacters(playerCharacters);
                foreach (var character in playerCharacters) {
                    var characterContext = _context[character];
                    characterContext.MedalsCount = _party.TotalAssignedMedals(character);
                    _context[character] = characterContext;

                    for (int i = 0; i < _context.CompletedRegionCount; i++) {
                        var wasAlive = _campaign.GetWasAliveWhenBossDie(character.UniqueId, i);
                        var regionContext = _context[character, i];
                        regionContext.WasAliveWhenBossDie = wasAlive;
                        _context[character, i] = regionContext;
                    }
                }
            }

            _context.CallUpdateCallback();
        }

        /// <summary>
        /// With no current campaign it returns false and records nothing. Otherwise it records a
        /// win or a loss, and it marks the campaign completed only when the campaign is won and a
        /// next campaign can be unlocked.
        /// </summary>
        private bool GetCampaignVictory(out CampaignSheet currentCampaign) {
            if (!_campaign.TryGetCampaign(out currentCampaign)) {
                return false;
            }

            bool isVictory = _victoryCondition.IsValid();
            if (isVictory) {
                _macro.IncrementCampaignWin(currentCampaign.UniqueId);
            }
            else {
                _macro.IncrementCampaignLosses(currentCampaign.UniqueId);
            }

            if (!isVictory || !_macro.TryGetNextUnlockCampaign(currentCampaign, out _)) {
                return isVictory;
            }

            _macro.SetCampaignCompleted(currentCampaign.UniqueId);
            return isVictory;
        }

        private int GetMissionCreditsRewards(out int missionCompletedCount) {
            var credits = _campaign.GetMissionRewardCredits(out missionCompletedCount);
            _macro.AddCredits(credits);
            return credits;
        }

        /// <summary>
        /// Adds the sell price of each weapon slot from 0 to WeaponsCount-1 and credits the sum.
        /// The count written out is the number of slots priced.
        /// </summary>
        private int SellAllInventoryWeapons(out int sellWeaponCount) {
            var totalCredits = 0;
            sellWeaponCount = _inventory.WeaponsCount;
            for (int i = 0; i < sellWeaponCount; i++) {
                var id = _inventory.GetWeapon(i);
                totalCredits += _priceTable.GetWeaponPrice(id, EOutpostPurchaseMode.Sell);
            }

            _macro.AddCredits(totalCredits);
            return totalCredits;
        }

        private int ConvertCoinToCredits(out int coinCount) {
            coinCount = _purse.Coins;
            // Coins convert at the campaign's rate, so with no current campaign, or with no coins,
            // nothing is credited.
            if (coinCount <= 0 || !_campaign.TryGetCampaign(out var campaign)) {
                return 0;
            }

            var credits = campaign.ConvertCoinToCredit(coinCount);
            _macro.AddCredits(credits);
            return credits;
        }

        /// <summary>
        /// Merges the two token sources before adding, so each character id gets a single AddToken
        /// call. Example: a campaign reward of 5 for a character with 3 medals at ratio 2 gives 5 +
        /// 6 = 11.
        /// </summary>
        private void GetTokens() {
            using (PoolableDictionary<string, int>.Pool(out var tokenRewards))
            using (PoolableList<CharacterSheet>.Pool(out var playerCharacters)) {
                _campaign.FillTokenRewards(tokenRewards);
                _party.FillPlayerCharacters(playerCharacters);

                // An unset ratio counts one token per medal.
                var medal2TokenRatio = _medal2TokenConvertRatio.SafeGetOrDefault(1);
                foreach (var character in playerCharacters) {
                    var count = _party.TotalAssignedMedals(character) * medal2TokenRatio;
                    var uniqueId = character.UniqueId;

                    if (tokenRewards.TryGetValue(uniqueId, out var found)) {
                        tokenRewards[uniqueId] = count + found;
                    }
                    else {
                        tokenRewards[uniqueId] = count;
                    }
                }

                foreach (var pair in tokenRewards) {
                    _macro.AddToken(pair.Key, pair.Value);
                }
            }
        }
    }
}
