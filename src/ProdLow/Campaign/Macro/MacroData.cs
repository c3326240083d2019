/*
 * Keeps the player's persistent progress across runs: campaign results and per-region counters,
 * character unlocks, prestige, tokens, starting kits and abilities, shared credits, enemy kills,
 * reroll upgrades, and weapon and weapon-mod unlocks. All of this lives in one nested Data object
 * that is created lazily, written out as JSON by Serialize and replaced as a whole by Deserialize.
 * Query methods combine that saved state with the serialized price, unlock-condition and
 * starting-configuration tables, and several of them also record an unlock they find to be free or
 * already earned. Purchase methods check affordability, look up the price, pay and then record the
 * unlock. Most writes notify the listeners registered through RegisterUpdateCallback, while a few,
 * such as enemy kills and those persisted lookups, do not.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Rerolls;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Tables;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Rentetor.ValleLia.PlayerRun.MacroData;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// ScriptableObject asset that holds references to the configuration tables, while player
    /// progress is kept apart in _data, which Unity does not serialize into the asset. Create one
    /// through the asset menu and assign the table fields in the inspector.
    /// </summary>
    [CreateAssetMenu(fileName = "MacroData", menuName = "ValleLia/PlayerRun/MacroData")]
    internal class MacroData : RentetorScriptableObject, ISaveable, IUpdateable, IUpdateable<Action>
    {
        /// <summary>
        /// Maps campaign ids stored in save data back to campaign sheets for
        /// FillCompletedCampaigns.
        /// </summary>
        [SerializeField] private CampaignsTable _campaignsTable;
        /// <summary>
        /// Decides which campaigns become available, or unlock next, from the list of completed
        /// ones.
        /// </summary>
        [SerializeField] private CampaignsUnclockRule _campaignsUnlock;
        /// <summary>
        /// Player character sheets, used to resolve a character id to its sheet and to enumerate
        /// all characters in the package queries.
        /// </summary>
        [SerializeField] private CharacterList _playerCharacters;
        /// <summary>
        /// Supplies credit prices for characters, prestige-based prices for promotion and base
        /// prices for starting kits.
        /// </summary>
        [SerializeField] private BarracksPriceTable _barracksPrices;
        [SerializeField] private AbilityUnlockConditionsTable _abilityUnlockConditions;
        /// <summary>
        /// Conditions that unlock a character without payment, checked lazily in
        /// GetIsUnlockedCharacter.
        /// </summary>
        [SerializeField] private CharacterUnlockConditionsTable _characterUnlockTable;
        /// <summary>
        /// Gives the weapon list of a character's kit by index and maps a kit to its index; the
        /// _table field further down is used for whole starting configurations.
        /// </summary>
        [SerializeField] private CharacterStartingConfigurationsTable _startConfiguration;
        /// <summary>
        /// NonSerialized keeps player progress out of the asset, so it exists only in memory and in
        /// the JSON produced by Serialize. Read it only through SaveData, which creates it on
        /// demand.
        /// </summary>
        [NonSerialized] private Data _data;
        /// <summary>
        /// Multicast listeners invoked by CallOnUpdateCallback after most state changes.
        /// </summary>
        private Action _onUpdateCallback;

        #region Campaign

        /// <summary>
        /// Creates an empty campaign record when the id is unknown, so even this query adds an
        /// entry to save data.
        /// </summary>
        internal bool IsCampaignCompleted(string campaignId)
        {
            return SaveData.GetOrCreateCampaignData(campaignId).IsCompleted;
        }

        /// <summary>
        /// Appends the sheet of each completed campaign through AddNotNullNoDuplicate; ids the
        /// table cannot resolve are meant to be dropped there. The list is not cleared first.
        /// </summary>
        internal void FillCompletedCampaigns(List<CampaignSheet> completed)
        {
            foreach (var campaignData in SaveData.Campaigns)
            {
                if (campaignData.IsCompleted)
                    completed.AddNotNullNoDuplicate(_campaignsTable.GetSheet(campaignData.CampaignId));
            }
        }

        internal void FillAvailableCampaigns(List<CampaignSheet> availables)
        {
            // Completed campaigns go into a pooled temporary list, which the using declaration
            // returns to the pool when the method exits. This method does not clear availables
            // itself.
            using var poolable = PoolableList<CampaignSheet>.Pool();
            var completed = poolable.List;
            FillCompletedCampaigns(completed);
            _campaignsUnlock.FillAvailableCampaigns(completed, availables);
        }

        /// <summary>
        /// The campaign statistic getters below all go through GetOrCreateCampaignData, so querying
        /// an unknown id records a zeroed entry.
        /// </summary>
        internal int GetCampaignLosses(string uniqueId)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).LossesCount;
        }

        internal int GetCampaignWins(string uniqueId)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).WinsCount;
        }

        internal int GetCampaignTries(string uniqueId)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).AttemptsCount;
        }

        /// <summary>
        /// Give-ups are derived rather than stored: attempts minus wins and losses. For example, 5
        /// attempts, 2 wins and 1 loss give 2.
        /// </summary>
        internal int GetCampaignGiveup(string uniqueId)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).GiveupCount;
        }

        /// <summary>
        /// Signed streak: positive for consecutive wins and negative for consecutive losses, as
        /// decoded by the two getters below.
        /// </summary>
        internal int GetCampaignLastConsecutiveWinsOrLosses(string uniqueId)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).LastConsecutiveWinsOrLosses;
        }

        internal int GetCampaignConsecutiveWins(string uniqueId)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).LastConsecutiveWins;
        }

        internal int GetCampaignConsecutiveLosses(string uniqueId)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).LastConsecutiveLosses;
        }

        /// <summary>
        /// The region getters pad the region list up to regionIndex, so asking for a far index
        /// creates empty regions in between.
        /// </summary>
        internal int GetCampaignRegionKillBoss(string uniqueId, int regionIndex)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).GetOrCreateRegionData(regionIndex).BossKill;
        }

        internal int GetCampaignRegionVisitedBoss(string uniqueId, int regionIndex)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).GetOrCreateRegionData(regionIndex).BossVisited;
        }

        /// <summary>
        /// Reports nothing to unlock once current is completed. Otherwise the unlock rule decides
        /// and fills nextUnlock through ref, which starts as null.
        /// </summary>
        internal bool TryGetNextUnlockCampaign(CampaignSheet current, out CampaignSheet nextUnlock)
        {
            nextUnlock = null;
            return !IsCampaignCompleted(current.UniqueId) && _campaignsUnlock.TryGetNextUnlock(current, ref nextUnlock);
        }

        /// <summary>
        /// Unlike the overload above, the next unlock is chosen from the full set of completed
        /// campaigns rather than from one current campaign.
        /// </summary>
        internal bool TryGetNextUnlockCampaign(out CampaignSheet nextUnlock)
        {
            using var poolable = PoolableList<CampaignSheet>.Pool();
            var completed = poolable.List;
            FillCompletedCampaigns(completed);
            return _campaignsUnlock.TryGetNextUnlock(completed, out nextUnlock);
        }

        internal int GetDialogIntermissionViewCount(string uniqueId, int regionIndex)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).GetOrCreateRegionData(regionIndex).DialogIntermissionViewCount;
        }

        #endregion

        #region Savedata Update

        /// <summary>
        /// Sums losses across every campaign record in save data; campaigns never touched have no
        /// record and add nothing.
        /// </summary>
        internal int TotalLosses()
        {
            var total = 0;
            foreach (var campaignData in SaveData.Campaigns)
            {
                total += campaignData.LossesCount;
            }
            return total;
        }

        /// <summary>
        /// LastConsecutiveWins reads a losing streak as 0, so a win after losses starts a new
        /// streak at 1. A stored -3 reads as 0, becomes 1 and is stored as 1, while a stored 2
        /// becomes 3. Returns the total win count, not the streak.
        /// </summary>
        internal int IncrementCampaignWin(string uniqueId)
        {
            var campaignData = SaveData.GetOrCreateCampaignData(uniqueId);
            campaignData.WinsCount++;
            campaignData.LastConsecutiveWins++;
            CallOnUpdateCallback();
            return campaignData.WinsCount;
        }

        /// <summary>
        /// Mirror of IncrementCampaignWin: a stored 2 (a winning streak) reads as 0 losses, so the
        /// streak becomes 1 loss and is stored as -1, while a stored -1 becomes -2. Returns the
        /// total loss count.
        /// </summary>
        internal int IncrementCampaignLosses(string uniqueId)
        {
            var campaignData = SaveData.GetOrCreateCampaignData(uniqueId);
            campaignData.LossesCount++;
            campaignData.LastConsecutiveLosses++;
            CallOnUpdateCallback();
            return campaignData.LossesCount;
        }

        /// <summary>
        /// Attempts are counted separately from results, so an attempt with no recorded win or loss
        /// shows up in GetCampaignGiveup.
        /// </summary>
        internal int IncreamentCampaignTries(string uniqueId)
        {
            var campaignData = SaveData.GetOrCreateCampaignData(uniqueId);
            campaignData.AttemptsCount++;
            CallOnUpdateCallback();
            return campaignData.AttemptsCount;
        }

        internal void IncrementCampaignRegionBossKill(string uniqueId, int regionIndex)
        {
            SaveData.GetOrCreateCampaignData(uniqueId).GetOrCreateRegionData(regionIndex).BossKill++;
            CallOnUpdateCallback();
        }

        internal void IncrementCampaignRegionBossVisited(string uniqueId, int regionIndex)
        {
            SaveData.GetOrCreateCampaignData(uniqueId).GetOrCreateRegionData(regionIndex).BossVisited++;
            CallOnUpdateCallback();
        }

        internal void SetCampaignCompleted(string campaignId)
        {
            SaveData.GetOrCreateCampaignData(campaignId).IsCompleted = true;
            CallOnUpdateCallback();
        }

        /// <summary>
        /// Post-increment: returns the count from before this call, e.g. 0 on the first view, and
        /// the stored value is then 1. No listeners are notified here.
        /// </summary>
        internal int IncrementIntermissionDialogIndex(string uniqueId, int regionIndex)
        {
            return SaveData.GetOrCreateCampaignData(uniqueId).GetOrCreateRegionData(regionIndex).DialogIntermissionViewCount++;
        }

        /// <summary>
        /// The admin setters below overwrite values directly with no range checks, create records
        /// for unknown ids and notify listeners.
        /// </summary>
        internal void AdminSetCampaignCompleted(string campaignId, bool complete)
        {
            SaveData.GetOrCreateCampaignData(campaignId).IsCompleted = complete;
            CallOnUpdateCallback();
        }

        internal void AdminSetCampaignWinsCount(string campaignId, int winsCount)
        {
            SaveData.GetOrCreateCampaignData(campaignId).WinsCount = winsCount;
            CallOnUpdateCallback();
        }

        internal void AdminSetCampaignLossesCount(string campaignId, int lossesCount)
        {
            SaveData.GetOrCreateCampaignData(campaignId).LossesCount = lossesCount;
            CallOnUpdateCallback();
        }

        /// <summary>
        /// Writes the signed streak directly, so a negative value sets a losing streak and a
        /// positive one a winning streak.
        /// </summary>
        internal void AdminSetLastConsecutiveWinsOrLosses(string campaignId, int winsOrLosses)
        {
            SaveData.GetOrCreateCampaignData(campaignId).LastConsecutiveWinsOrLosses = winsOrLosses;
            CallOnUpdateCallback();
        }

        internal void AdminSetCampaignRegionBossKill(string campaignId, int regionIdex, int bossKill)
        {
            SaveData.GetOrCreateCampaignData(campaignId).GetOrCreateRegionData(regionIdex).BossKill = bossKill;
            CallOnUpdateCallback();
        }

        internal void AdminSetCampaignRegionBossVisited(string campaignId, int regionIdex, int bossVisited)
        {
            SaveData.GetOrCreateCampaignData(campaignId).GetOrCreateRegionData(regionIdex).BossVisited = bossVisited;
            CallOnUpdateCallback();
        }

        internal void AdminSetDialogIntermissionViewCount(string campaignId, int regionIdex, int viewCount)
        {
            SaveData.GetOrCreateCampaignData(campaignId).GetOrCreateRegionData(regionIdex).DialogIntermissionViewCount = viewCount;
            CallOnUpdateCallback();
        }

        #endregion

        #region Character Unlock

        /// <summary>
        /// Tokens are stored per character while credits are shared, so this overload checks only
        /// the given character's tokens.
        /// </summary>
        internal bool CanPay(string uniqueId, int token)
        {
            return GetToken(uniqueId) >= token;
        }

        /// <summary>
        /// A CharacterMacroPrice is affordable only when both its credit part and its token part
        /// are covered.
        /// </summary>
        internal bool CanPay(string uniqueId, CharacterMacroPrice price)
        {
            return CanPay(price.Credit) && CanPay(uniqueId, price.Token);
        }

        internal bool GetIsUnlockedCharacter(string uniqueId)
        {
            return GetIsUnlockedCharacter(uniqueId, out _);
        }

        /// <summary>
        /// Returns true at once if save data already marks the character unlocked. A character
        /// missing from the list, or one without an unlock condition, also counts as unlocked,
        /// without touching save data. When a condition exists and now holds, the unlock is written
        /// to save data and unlocked is set to true, so it is true only on the call that records
        /// it. No listeners are notified for that write.
        /// </summary>
        internal bool GetIsUnlockedCharacter(string uniqueId, out bool unlocked)
        {
            var savedata = SaveData.GetOrCreateCharacterData(uniqueId);
            unlocked = false;
            if (savedata.IsUnlocked)
                return true;

            if (_playerCharacters.TryGetSheet(uniqueId, out var sheet) && _characterUnlockTable.HasCondition(sheet))
            {
                if (_characterUnlockTable.IsUnlocked(sheet))
                {
                    unlocked = true;
                    savedata.IsUnlocked = true;
                }
                return savedata.IsUnlocked;
            }
            return true;
        }

        /// <summary>
        /// True only for characters whose lock comes from a condition. Characters without a
        /// condition never appear here, since GetIsUnlockedCharacter treats them as unlocked.
        /// </summary>
        internal bool IsLockedByConditionCharacter(string uniqueId)
        {
            return !GetIsUnlockedCharacter(uniqueId) &&
                _playerCharacters.TryGetSheet(uniqueId, out var sheet) && _characterUnlockTable.HasCondition(sheet);
        }

        /// <summary>
        /// Characters are bought with shared credits only: the barracks character price is an int,
        /// checked with CanPay(int).
        /// </summary>
        internal bool CanBeUnlockedCharacter(string uniqueId)
        {
            return !GetIsUnlockedCharacter(uniqueId) && _barracksPrices.TryGetCharacterPrice(uniqueId, out var price) && CanPay(price);
        }

        internal int GetPrestigeLevel(string uniqueId)
        {
            return SaveData.GetOrCreateCharacterData(uniqueId).PrestigeLevel;
        }

        /// <summary>
        /// The promotion price is looked up at the current prestige level, so each level can cost a
        /// different credit and token amount.
        /// </summary>
        internal bool CanBePromoted(string uniqueId)
        {
            if (!GetIsUnlockedCharacter(uniqueId))
                return false;

            var prestige = GetPrestigeLevel(uniqueId);
            return _barracksPrices.TryGetPrestigeCharacterPrice(uniqueId, prestige, out var price) && CanPay(uniqueId, price);
        }

        /// <summary>
        /// Kit unlocks are bits in the character's save data. A kit that turns out to be free has
        /// its bit set here, so later calls take the first return. Listeners are not notified for
        /// that write.
        /// </summary>
        internal bool GetIsStartingKitUnlocked(string uniqueId, int kitIndex)
        {
            var savedata = SaveData.GetOrCreateCharacterData(uniqueId);
            if (savedata.GetIsKitUnlock(kitIndex))
                return true;

            if (GetIsStartingKitFree(uniqueId, kitIndex))
            {
                savedata.SetIsKitUnlock(kitIndex, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves the kit to its index through the starting configuration. A null sheet or kit,
        /// or a kit not in the character's configuration, reads as locked.
        /// </summary>
        internal bool GetIsStartingKitUnlocked(CharacterSheet sheet, StartingKit kit)
        {
            return sheet.IsNotNull() && kit != null && TryGetStartingKitIndex(sheet, kit, out var kitIndex) && GetIsStartingKitUnlocked(sheet.UniqueId, kitIndex);
        }

        /// <summary>
        /// A kit is free when it has no price at all, or when its price carries a condition that
        /// HasValidCondition reports as met.
        /// </summary>
        internal bool GetIsStartingKitFree(string uniqueId, int kitIndex)
        {
            return !TryGetStartingKitPrice(uniqueId, kitIndex, out var price) || price.HasValidCondition;
        }

        /// <summary>
        /// Builds the kit price from the barracks base price plus the credit price of each weapon
        /// in the kit that is still locked. free starts true only when the barracks table has no
        /// entry, and any locked weapon with a positive price clears it. For example, no base price
        /// and kit weapons A (locked, 200) and B (unlocked) give Credit 200 and a result of true.
        /// If the sheet is missing, only the base price decides. Checking weapons can persist
        /// starter weapons as unlocked.
        /// </summary>
        internal bool TryGetStartingKitPrice(string uniqueId, int kitIndex, out CharacterMacroPrice price)
        {
            bool free = !_barracksPrices.TryGetStartingKitPrice(uniqueId, kitIndex, out price);
            if (!_playerCharacters.TryGetSheet(uniqueId, out var sheet))
                return !free;

            var config = _startConfiguration.GetConfig(sheet, kitIndex);
            foreach (var weapon in config.weapons)
            {
                var weaponId = weapon.UniqueId;
                if (!GetIsUnlockedWeapon(weaponId) && _armoryPrices.TryGetWeaponPrice(weaponId, out var weaponPrice))
                {
                    price.Credit += weaponPrice;
                    free &= weaponPrice <= 0;
                }
            }
            return !free;
        }

        /// <summary>
        /// Kits whose price has a condition cannot be bought; they unlock only through
        /// GetIsStartingKitFree once the condition holds.
        /// </summary>
        internal bool CanStartingKitBeUnlocked(string uniqueId, int kitIndex)
        {
            return !GetIsStartingKitUnlocked(uniqueId, kitIndex) && TryGetStartingKitPrice(uniqueId, kitIndex, out var price) && price.Condition.IsNull() && CanPay(uniqueId, price);
        }

        internal bool CanStartingKitBeUnlocked(CharacterSheet sheet, StartingKit kit)
        {
            return sheet.IsNotNull() && kit != null && TryGetStartingKitIndex(sheet, kit, out var kitIndex) && CanStartingKitBeUnlocked(sheet.UniqueId, kitIndex);
        }

        /// <summary>
        /// Creates a character record for unknown ids, so a token check on any id adds save data.
        /// </summary>
        internal int GetToken(string uniqueId)
        {
            return SaveData.GetOrCreateCharacterData(uniqueId).Token;
        }

        internal bool TryGetStartingKitIndex(CharacterSheet sheet, StartingKit kit, out int kitIndex)
        {
            return _startConfiguration.TryGetStartingKitIndex(sheet, kit, out kitIndex);
        }

        /// <summary>
        /// Conditional abilities are never stored in save data; their state is evaluated again on
        /// every call.
        /// </summary>
        internal bool GetIsUnlockedCharacterAbility(string uniqueId, string abilityId)
        {
            //Free or no condition
            if (!_abilityUnlockConditions.TryGetValue(abilityId, out var abilityPrice) || abilityPrice.IsFree())
                return true;

            //With condition
            if (abilityPrice.Condition.IsNotNull())
                return abilityPrice.ConditionValid;

            //No condition, check if unlocked
            return SaveData.GetOrCreateCharacterData(uniqueId).GetIsAbilityUnlocked(abilityId);
        }

        /// <summary>
        /// Hands back the pooled wrapper together with its list. The caller should dispose the
        /// wrapper, for example with using, and stop using locked afterwards. The classification
        /// matches GetIsUnlockedCharacterAbility: free abilities are skipped, unconditioned ones
        /// stay locked until bought, and conditioned ones stay locked while their condition fails.
        /// </summary>
        internal PoolableList<Ability> PoolLockedAbilities(string characterId, out List<Ability> locked)
        {
            var poolable = PoolableList<Ability>.Pool(out locked);
            var savedata = SaveData.GetOrCreateCharacterData(characterId);

            //Filter abilities
            foreach ((var ability, var price) in _abilityUnlockConditions)
            {
                //Free
                if (price.IsFree()) continue;

                //No condition
                if (price.Condition.IsNull())
                {
                    if (!savedata.GetIsAbilityUnlocked(ability.UniqueId))
                        locked.AddNotNullNoDuplicate(ability);
                }
                //With condition
                else if (!price.ConditionValid)
                    locked.AddNotNullNoDuplicate(ability);
            }
            return poolable;
        }

        #endregion

        #region Privates

        /// <summary>
        /// Raises prestige without charging anything and returns the character's token count, not
        /// the new level; TryPromoteCharacter is the path that pays.
        /// </summary>
        internal int Promote(string uniqueId)
        {
            var savedata = SaveData.GetOrCreateCharacterData(uniqueId);
            savedata.PrestigeLevel++;
            CallOnUpdateCallback();
            return savedata.Token;
        }

        /// <summary>
        /// Adds without bounds, so a negative amount lowers the balance and can take it below zero.
        /// </summary>
        internal int AddToken(string uniqueId, int token)
        {
            var savedata = SaveData.GetOrCreateCharacterData(uniqueId);
            savedata.Token += token;
            CallOnUpdateCallback();
            return savedata.Token;
        }

        /// <summary>
        /// Checks affordability, then looks the credit price up again and pays it through
        /// TryPay(int). Save data changes only after payment succeeds, and listeners fire once for
        /// the payment and once for the unlock.
        /// </summary>
        internal bool TryUnlockCharacter(string uniqueId)
        {
            if (!CanBeUnlockedCharacter(uniqueId))
                return false;
            if (!_barracksPrices.TryGetCharacterPrice(uniqueId, out var price) || !TryPay(price))
                return false;

            var save = SaveData.GetOrCreateCharacterData(uniqueId);
            save.IsUnlocked = true;
            CallOnUpdateCallback();
            return true;
        }

        /// <summary>
        /// The price is read at the current prestige before the level rises, so the character pays
        /// for the level it had when the check passed.
        /// </summary>
        internal bool TryPromoteCharacter(string uniqueId)
        {
            if (!CanBePromoted(uniqueId))
                return false;

            var prestige = GetPrestigeLevel(uniqueId);
            if (!_barracksPrices.TryGetPrestigeCharacterPrice(uniqueId, prestige, out var price) || !TryPay(uniqueId, price))
                return false;

            SaveData.GetOrCreateCharacterData(uniqueId).PrestigeLevel++;
            CallOnUpdateCallback();
            return true;
        }

        /// <summary>
        /// The price is recomputed after the affordability check because TryGetStartingKitPrice
        /// keeps no stored result. The sheet lookup makes a character missing from the list fail
        /// before any payment.
        /// </summary>
        internal bool TryUnlockStartingKitCharacter(string uniqueId, int kitIndex)
        {
            if (!CanStartingKitBeUnlocked(uniqueId, kitIndex))
                return false;
            if (!_playerCharacters.TryGetSheet(uniqueId, out var sheet))
                return false;

            if (!TryGetStartingKitPrice(uniqueId, kitIndex, out var price))
                return false;
            if (!TryPay(uniqueId, price))
                return false;

            var savedata = SaveData.GetOrCreateCharacterData(uniqueId);
            savedata.SetIsKitUnlock(kitIndex, true);
            CallOnUpdateCallback();
            return true;
        }
        /// <summary>
        /// Buying is refused for abilities already recorded, for characters missing from the list,
        /// and for abilities with no price entry or a free price, since those already count as
        /// unlocked.
        /// </summary>
        internal bool TryUnlockCharacterAbility(string characterId, string abilityId)
        {
            var savedata = SaveData.GetOrCreateCharacterData(characterId);
            if (savedata.GetIsAbilityUnlocked(abilityId))
                return false;
            if (!_playerCharacters.TryGetSheet(characterId, out var sheet))
                return false;
            if (!_abilityUnlockConditions.TryGetValue(abilityId, out var price) || price.IsFree())
                return false;
            if (!TryPay(characterId, price))
                return false;

            savedata.SetIsAbilityUnlocked(abilityId, true);
            CallOnUpdateCallback();
            return true;
        }

        /// <summary>
        /// Deducts credits and the character's tokens only after CanPay passes, so a failed payment
        /// leaves both balances unchanged.
        /// </summary>
        private bool TryPay(string uniqueId, CharacterMacroPrice price)
        {
            if (!CanPay(uniqueId, price))
                return false;

            SaveData.Credits -= price.Credit;
            SaveData.GetOrCreateCharacterData(uniqueId).Token -= price.Token;
            CallOnUpdateCallback();
            return true;
        }

        #region Admin

        /// <summary>
        /// The admin setters write straight into character save data, bypassing prices and
        /// conditions, and then notify listeners.
        /// </summary>
        internal void AdminSetUnlockedCharacter(string uniqueId, bool isUnlocked)
        {
            SaveData.GetOrCreateCharacterData(uniqueId).IsUnlocked = isUnlocked;
            CallOnUpdateCallback();
        }

        internal void AdminSetPrestigeLevel(string uniqueId, int level)
        {
            SaveData.GetOrCreateCharacterData(uniqueId).PrestigeLevel = level;
            CallOnUpdateCallback();
        }

        internal void AdminSetStartingKitIsUnlock(string uniqueId, int kitIndex, bool isUnlock)
        {
            SaveData.GetOrCreateCharacterData(uniqueId).SetIsKitUnlock(kitIndex, isUnlock);
            CallOnUpdateCallback();
        }

        /// <summary>
        /// True whenever the sign bit of the kit mask is set, which UnlockAllKit(true) does by
        /// storing -1.
        /// </summary>
        internal bool AdminGetStartingKitUnlockAll(string uniqueId)
        {
            return SaveData.GetOrCreateCharacterData(uniqueId).IsUnlockAllKit();
        }

        internal void AdminSetStartingKitUnlockAll(string uniqueId, bool isUnlock)
        {
            SaveData.GetOrCreateCharacterData(uniqueId).UnlockAllKit(isUnlock);
            CallOnUpdateCallback();
        }

        internal void AdminSetToken(string uniqueId, int tokens)
        {
            SaveData.GetOrCreateCharacterData(uniqueId).Token = tokens;
            CallOnUpdateCallback();
        }

        internal void AdminSetUnlockAbility(string characterId, string abilityId, bool unlocked)
        {
            SaveData.GetOrCreateCharacterData(characterId).SetIsAbilityUnlocked(abilityId, unlocked);
            CallOnUpdateCallback();
        }

        #endregion

        #endregion

        #region Credits

        /// <summary>
        /// Credits are one balance shared by all characters, unlike tokens.
        /// </summary>
        internal int Credits => SaveData.Credits;

        internal bool CanPay(int credits)
        {
            return Credits >= credits;
        }

        /// <summary>
        /// Credit-only affordability check that also rejects any price carrying a condition.
        /// </summary>
        internal bool CanPayCredits(CharacterMacroPrice price)
        {
            return price.Condition.IsNull() && CanPay(price.Credit);
        }

        /// <summary>
        /// Adds without bounds; a negative amount lowers the balance. Returns the new total.
        /// </summary>
        internal int AddCredits(int credits)
        {
            SaveData.Credits += credits;
            CallOnUpdateCallback();
            return SaveData.Credits;
        }

        /// <summary>
        /// Credit-only payment used by character, weapon, mod and reroll purchases. Nothing is
        /// deducted when the balance is too low.
        /// </summary>
        private bool TryPay(int creditPrice)
        {
            if (!CanPay(creditPrice))
                return false;

            SaveData.Credits -= creditPrice;
            CallOnUpdateCallback();
            return true;
        }

        #region Admin

        internal void AdminSetCredit(int credits)
        {
            SaveData.Credits = credits;
            CallOnUpdateCallback();
        }

        #endregion

        #endregion

        /// <summary>
        /// Serializable save model written and read by JsonUtility. Each collection is created on
        /// first access, so callers never get null, and the numbers passed to new are only initial
        /// capacities. Records are found by a linear search on their id.
        /// </summary>
        [Serializable]
        private class Data
        {
            [SerializeField] private List<CampaignData> _campaigns;
            public List<CampaignData> Campaigns => _campaigns ?? (_campaigns = new());
            /// <summary>
            /// Searches by exact id and appends a fresh record on a miss, so reads grow the list
            /// for every new id asked about.
            /// </summary>
            public CampaignData GetOrCreateCampaignData(string uniqueId)
            {
                foreach (var data in Campaigns)
                {
                    if (data.CampaignId == uniqueId)
                        return data;
                }
                var newData = new CampaignData(uniqueId);
                Campaigns.Add(newData);
                return newData;
            }

            [SerializeField] private List<CharacterData> _characters;
            public List<CharacterData> Characters => _characters ?? (_characters = new(3));
            public CharacterData GetOrCreateCharacterData(string uniqueId)
            {
                foreach (var data in Characters)
                {
                    if (data.CharacterId == uniqueId)
                        return data;
                }
                var newData = new CharacterData(uniqueId);
                Characters.Add(newData);
                return newData;
            }

            [SerializeField] private int _credits;
            public int Credits
            {
                get => _credits;
                set => _credits = value;
            }

            [SerializeField] private List<EnemyData> _enemies;
            public List<EnemyData> Enemies => _enemies ?? (_enemies = new());
            public EnemyData GetOrCreateEnemyData(string uniqueId)
            {
                foreach (var data in Enemies)
                {
                    if (data.EnemyId == uniqueId)
                        return data;
                }
                var newData = new EnemyData(uniqueId);
                Enemies.Add(newData);
                return newData;
            }

            [SerializeField] private List<RerollData> _rerolls;
            public List<RerollData> Rerolls => _rerolls ?? (_rerolls = new());
            public RerollData GetOrCreateRerollData(string uniqueId)
            {
                foreach (var data in Rerolls)
                {
                    if (data.RerollId == uniqueId)
                        return data;
                }
                var newData = new RerollData(uniqueId);
                Rerolls.Add(newData);
                return newData;
            }
            /// <summary>
            /// A null reroll is looked up with a null id.
            /// </summary>
            public RerollData GetOrCreateRerollData(Reroll reroll)
            {
                return GetOrCreateRerollData(reroll?.UniqueId);
            }

            [SerializeField] private List<WeaponModData> _mods; 
            public List<WeaponModData> Mods => _mods ?? (_mods = new(100));
            /// <summary>
            /// A record matching both the system and the mod marks that mod as unlocked for that
            /// system. Unlike the other lookups, this one never creates a record.
            /// </summary>
            public bool TryGetWeaponModData(string systemId, string modId, out WeaponModData modData)
            {
                foreach (var mod in Mods)
                {
                    if (mod.SystemId == systemId && mod.ModId == modId)
                    {
                        modData = mod;
                        return true;
                    }
                }
                modData = null;
                return false;
            }

            [SerializeField] private List<WeaponData> _weapons;
            public List<WeaponData> Weapons => _weapons ?? (_weapons = new(3));
            /// <summary>
            /// Ids of weapons that were bought but not yet reported; TryUnlockWeapon fills the list
            /// and TryGetNewlyUnlockedWeapon drains it.
            /// </summary>
            [SerializeField] private List<string> _newlyUnlockedWeapons;
            public List<string> NewlyUnlockedWeapons => _newlyUnlockedWeapons ?? (_newlyUnlockedWeapons = new List<string>(10));
            public WeaponData GetOrCreateWeaponData(string uniqueId)
            {
                foreach (var data in Weapons)
                {
                    if (data.WeaponId == uniqueId)
                        return data;
                }
                var newData = new WeaponData(uniqueId);
                Weapons.Add(newData);
                return newData;
            }

            /// <summary>
            /// Per-campaign record. The streak is kept in one signed field, so a win or a loss
            /// always resets the opposite streak.
            /// </summary>
            [Serializable]
            public class CampaignData
            {
                [SerializeField] private string _campaignId;
                [SerializeField] private bool _completed;
                [SerializeField] private int _winsCount;
                [SerializeField] private int _lossesCount;
                [SerializeField] private int _triesCount;
                [SerializeField] private int _lastConsecutiveWinsOrLosses;

                /// <summary>
                /// Regions are addressed by their position in the list, not by an id.
                /// </summary>
                [SerializeField] private List<RegionData> _regions;
                private List<RegionData> Regions => _regions ?? (_regions = new List<RegionData>(5));

                public string CampaignId => _campaignId;

                [Serializable] public class RegionData
                {
                    [SerializeField] private int _bossKill;
                    [SerializeField] private int _bossVisited;
                    [SerializeField] private int _dialogIntermissionViewCount;

                    public int BossKill { get => _bossKill; set => _bossKill = value; }
                    public int BossVisited { get => _bossVisited; set => _bossVisited = value; }
                    public int DialogIntermissionViewCount
                    {
                        get => _dialogIntermissionViewCount;
                        set => _dialogIntermissionViewCount = value;
                    }
                }

                public CampaignData(string characterId)
                {
                    _campaignId = characterId;
                }

                public bool IsCompleted
                {
                    get => _completed;
                    set => _completed = value;
                }

                public int AttemptsCount
                {
                    get => _triesCount;
                    set => _triesCount = value;
                }

                public int LossesCount
                {
                    get => _lossesCount;
                    set => _lossesCount = value;
                }

                public int WinsCount
                {
                    get => _winsCount;
                    set => _winsCount = value;
                }

                /// <summary>
                /// Derived value, so it can go negative if the admin setters push wins plus losses
                /// above attempts.
                /// </summary>
                public int GiveupCount => AttemptsCount - (WinsCount + LossesCount);

                public int LastConsecutiveWinsOrLosses
                {
                    get => _lastConsecutiveWinsOrLosses;
                    set => _lastConsecutiveWinsOrLosses = value;
                }

                /// <summary>
                /// The setter clamps negative input to 0, and the getter reads a losing streak (a
                /// negative field) as 0.
                /// </summary>
                public int LastConsecutiveWins
                {
                    get => Math.Max(LastConsecutiveWinsOrLosses, 0);
                    set => LastConsecutiveWinsOrLosses = Math.Max(value, 0);
                }

                /// <summary>
                /// The field holds losses as a negative number: -3 reads as 3 losses, and setting 3
                /// stores -3. Negative input is clamped to 0. The getter passes the value through
                /// ushort before widening it back to int.
                /// </summary>
                public int LastConsecutiveLosses
                {
                    get => (ushort)Math.Max(-LastConsecutiveWinsOrLosses, 0);
                    set => LastConsecutiveWinsOrLosses = -Math.Max(value, 0);
                }

                /// <summary>
                /// Negative indices are clamped to 0, and the list is padded with empty regions up
                /// to index. For example, with 2 regions and index 4, 4 + 1 - 2 = 3 regions are
                /// added, the count becomes 5 and regions[4] is returned. With index 1 the number
                /// to create is 0, so nothing is added.
                /// </summary>
                public RegionData GetOrCreateRegionData(int index)
                {
                    if (index < 0)
                        index = 0;

                    var regions = Regions;
                    var regionToCreate = index + 1 - Regions.Count;
                    for (int i = regionToCreate; i > 0; i--)
                    {
                        regions.Add(new RegionData());
                    }
                    return regions[index];
                }
            }

            /// <summary>
            /// Per-character record: unlock flag, prestige, tokens, bought ability ids and a bit
            /// mask of unlocked kits.
            /// </summary>
            [Serializable]
            public class CharacterData
            {
                [SerializeField] private string _characterId;
                public string CharacterId => _characterId;
                [SerializeField] private bool _isUnlocked;
                [SerializeField] private int _prestigeLevel;
                [SerializeField] private int _token;
                [SerializeField] private List<string> _unlockedAbilities = new(8);
                /// <summary>
                /// Bit n set means kit n is unlocked; -1 sets every bit.
                /// </summary>
                [SerializeField] private int _unlockedKit;

                public CharacterData(string characterId)
                {
                    _characterId = characterId;
                }

                public bool IsUnlocked
                {
                    get => _isUnlocked;
                    set => _isUnlocked = value;
                }

                public int PrestigeLevel
                {
                    get => _prestigeLevel;
                    set => _prestigeLevel = value;
                }

                public int Token
                {
                    get => _token;
                    set => _token = value;
                }

                /// <summary>
                /// Kit 2 uses mask 1 &lt;&lt; 2 = 4, so a mask of 5 (binary 101) means kits 0 and 2
                /// are unlocked. An int has 32 bits, so only kit indices 0 to 31 map to a bit of
                /// their own.
                /// </summary>
                public bool GetIsKitUnlock(int kitIndex)
                {
                    int mask = 1 << kitIndex;
                    return (_unlockedKit & mask) != 0;
                }

                public void SetIsKitUnlock(int kitIndex, bool unlock)
                {
                    int mask = 1 << kitIndex;
                    if (unlock)
                    {
                        _unlockedKit |= mask;
                    }
                    else
                    {
                        // Clearing one bit after UnlockAllKit(true) turns -1 into a value with
                        // only that bit off, so the other kits stay unlocked.
                        _unlockedKit &= ~mask;
                    }
                }

                /// <summary>
                /// Tests the sign bit only, so this is true after UnlockAllKit(true) and also after
                /// bit 31 alone is set.
                /// </summary>
                public bool IsUnlockAllKit()
                {
                    return _unlockedKit < 0;
                }

                public void UnlockAllKit(bool unlock)
                {
                    _unlockedKit = unlock ? -1 : 0;
                }

                public bool GetIsAbilityUnlocked(string uniqueId)
                {
                    return _unlockedAbilities.Contains(uniqueId);
                }

                /// <summary>
                /// Adding goes through AddNotNullNoDuplicate, so an id is meant to be stored once.
                /// Removing an absent id has no effect.
                /// </summary>
                public void SetIsAbilityUnlocked(string uniqueId, bool unlock)
                {
                    if (unlock)
                        _unlockedAbilities.AddNotNullNoDuplicate(uniqueId);
                    else _unlockedAbilities.Remove(uniqueId);
                }
            }

            /// <summary>
            /// Kill counter for one enemy id.
            /// </summary>
            [Serializable]
            public class EnemyData
            {
                [SerializeField] private string _enemyId;
                public string EnemyId => _enemyId;
                [SerializeField] private int _killsCount;

                public EnemyData(string characterId)
                {
                    _enemyId = characterId;
                }

                public int KillsCount { get => _killsCount; set => _killsCount = value; }
            }

            /// <summary>
            /// Stores how many extra uses have been bought for one reroll id; this count also
            /// selects the next price.
            /// </summary>
            [Serializable]
            public class RerollData
            {
                [SerializeField] private string _rerollId;
                public string RerollId => _rerollId;
                [SerializeField] private int _maxUses;

                public RerollData(string characterId)
                {
                    _rerollId = characterId;
                }

                public int MaxUses { get => _maxUses; set => _maxUses = value; }
            }

            /// <summary>
            /// Marker record whose presence is the unlock; it holds no other state.
            /// </summary>
            [Serializable]
            public class WeaponModData
            {
                [SerializeField] private string _systemId;
                [SerializeField] private string _modId;
                public string SystemId => _systemId;
                public string ModId => _modId;
                public WeaponModData(string systemId, string modId)
                {
                    this._systemId = systemId;
                    this._modId = modId;
                }
            }

            /// <summary>
            /// Unlock flag for one weapon id.
            /// </summary>
            [Serializable]
            public class WeaponData
            {
                [SerializeField] private string _weaponId;
                [SerializeField] private bool _isUnlocked;
                public string WeaponId => _weaponId;
                public WeaponData(string weaponId)
                {
                    _weaponId = weaponId;
                }

                public bool IsUnlocked { get => _isUnlocked; set => _isUnlocked = value; }
            }
        }

        #region ISaveable

        /// <summary>
        /// Drops the in-memory progress; the next SaveData access starts from a new empty Data.
        /// </summary>
        public void Clear()
        {
            _data = null;
        }

        /// <summary>
        /// Goes through SaveData, so serializing before any load writes an empty Data rather than
        /// null.
        /// </summary>
        public string Serialize()
        {
            return JsonUtility.ToJson(SaveData);
        }

        /// <summary>
        /// Replaces all progress at once, and a null result from FromJson falls back to an empty
        /// Data. Listeners are notified so that views refresh after a load.
        /// </summary>
        public void Deserialize(string json)
        {
            _data = JsonUtility.FromJson<Data>(json);
            _data ??= new Data();
            CallOnUpdateCallback();
        }

        /// <summary>
        /// toggle true subscribes and false unsubscribes. Subscribing the same delegate twice makes
        /// it run twice.
        /// </summary>
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle)
                _onUpdateCallback += callback;
            else _onUpdateCallback -= callback;
        }

        /// <summary>
        /// Invokes listeners synchronously in the caller; nothing happens when none are registered.
        /// </summary>
        public void CallOnUpdateCallback()
        {
            _onUpdateCallback?.Invoke();
        }

        /// <summary>
        /// Lazy accessor that every method uses, so _data is never read as null.
        /// </summary>
        private Data SaveData => _data ??= new Data();
        #endregion

        #region Enemies

        /// <summary>
        /// Creates an enemy record for unknown ids.
        /// </summary>
        internal int EnemyKillCount(string enemyId)
        {
            var enemyData = SaveData.GetOrCreateEnemyData(enemyId);
            return enemyData.KillsCount;
        }

        /// <summary>
        /// Clamped at zero, so negative kills can lower the count but never below 0: 3 plus -5
        /// stores 0. No listeners are notified.
        /// </summary>
        internal void AddEnemyKills(string enemyId, int kills)
        {
            var enemyData = SaveData.GetOrCreateEnemyData(enemyId);
            enemyData.KillsCount = Mathf.Max(0, enemyData.KillsCount+kills);
        }

        internal void IncrementEnemyKills(string enemyId)
        {
            AddEnemyKills(enemyId, 1);
        }

        #endregion

        #region Rerolls

        internal int RerollMaxUses(Reroll reroll)
        {
            return RerollMaxUses(reroll?.UniqueId);
        }

        /// <summary>
        /// Null or empty ids return 0 without creating a record.
        /// </summary>
        internal int RerollMaxUses(string rerollId)
        {
            if (string.IsNullOrEmpty(rerollId))
                return 0;
            
            var system = SaveData.GetOrCreateRerollData(rerollId);
            return system.MaxUses;
        }

        /// <summary>
        /// The price is chosen from the current number of bought uses before that number grows.
        /// Credits are paid, the count rises by one and the reroll itself is told through
        /// CallUpdate, while TryPay has already notified this object's listeners.
        /// </summary>
        internal void IncrementRerollMaxUses(Reroll reroll)
        {
            if (reroll.IsNull() || !TryGetNextRerollPrice(reroll, out var price) || !TryPay(price))
                return;

            var system = SaveData.GetOrCreateRerollData(reroll);
            system.MaxUses++;
            reroll.CallUpdate();
        }

        /// <summary>
        /// A null reroll yields a price of 0 and false. Otherwise the reroll sets the price of the
        /// next purchase from the number of uses already bought.
        /// </summary>
        internal bool TryGetNextRerollPrice(Reroll reroll, out int price)
        {
            if (reroll.IsNull())
            {
                price = 0;
                return false;
            }
            var uses = RerollMaxUses(reroll);
            return reroll.TryGetNextPrice(uses, out price);
        }
        #endregion

        #region Weapons

        /// <summary>
        /// Anything without a positive outstanding price counts as unlocked, including mods with no
        /// price entry at all.
        /// </summary>
        internal bool IsUnlocked(WeaponSystem system, WeaponModSheet mod)
        {
            return !TryGetPrice(system, mod, out _);
        }

        /// <summary>
        /// Returns false when either argument is null, when the pair is already recorded, or when
        /// no positive price is found. The dependency chain is asked first, and the flat mod price
        /// table is used only if the chain lookup or its price fails. A found price of 0 or less
        /// returns false, which makes the mod read as unlocked.
        /// </summary>
        internal bool TryGetPrice(WeaponSystem system, WeaponModSheet mod, out int price)
        {
            price = 0;
            if (system.IsNull() || mod.IsNull())
                return false;

            if (SaveData.TryGetWeaponModData(system.UniqueId, mod.UniqueId, out _))
                return false;

            if ((_modChains.TryGetDependencyChain(mod, out var chain) && chain.TryGetPrice(system, out price)) || _modPrices.TryGetPrice(mod, system, ref price))
                return price > 0;

            price = 0;
            return false;
        }

        /// <summary>
        /// Pays the credit price and records the pair; TryPay notifies listeners and
        /// AdminSetUnlockedMod notifies them again.
        /// </summary>
        internal bool TryUnlockMod(WeaponSystem system, WeaponModSheet mod)
        {
            if (system.IsNull() || mod.IsNull())
            {
                return false;
            }
            if(!TryGetPrice(system, mod, out var price))
            {
                return false;
            }

            if(!TryPay(price))
            {
                return false;
            }

            AdminSetUnlockedMod(system, mod);
            return true;
        }
        /// <summary>
        /// Appends a record on every call without looking for an existing one; lookups match the
        /// first entry found.
        /// </summary>
        internal void AdminSetUnlockedMod(WeaponSystem system, WeaponModSheet mod)
        {
            Data.WeaponModData weaponModData = new Data.WeaponModData(system.UniqueId, mod.UniqueId);
            SaveData.Mods.Add(weaponModData);
            CallOnUpdateCallback();
        }
        #endregion

        /// <summary>
        /// Dependency chains that can price a mod per weapon system; they are checked before the
        /// flat prices below.
        /// </summary>
        [SerializeField] private WeaponModDependencyChainsTable _modChains;
        [SerializeField] private ArmoryWeaponModPricesTable _modPrices;
        /// <summary>
        /// Same table type as _startConfiguration, used here for whole starting configurations and
        /// their kit lists.
        /// </summary>
        [SerializeField] private CharacterStartingConfigurationsTable _table;
        /// <summary>
        /// Credit prices for weapons; a price of 0 or less marks a starter weapon.
        /// </summary>
        [SerializeField] private ArmoryPriceTable _armoryPrices;

        #region Weapons

        internal bool GetIsStarterWeapon(string uniqueId)
        {
            //0 or negative price
            if (_armoryPrices.TryGetWeaponPrice(uniqueId, out var price) && price <= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Starter weapons are recorded as unlocked on first query, without notifying listeners. A
        /// weapon missing from the price table is neither a starter nor buyable, so only
        /// AdminSetUnlockedWeapons can unlock it.
        /// </summary>
        internal bool GetIsUnlockedWeapon(string uniqueId)
        {
            var weaponData = SaveData.GetOrCreateWeaponData(uniqueId);
            if (weaponData.IsUnlocked)
                return true;

            if (GetIsStarterWeapon(uniqueId))
            {
                weaponData.IsUnlocked = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries still to be visited. Null sheets
        /// are removed too.
        /// </summary>
        internal void RemoveLockedWeapons(List<WeaponSheet> weapons)
        {
            for (int i = weapons.Count - 1; i >= 0; i--)
            {
                var weaponSheet = weapons[i];
                if (weaponSheet.IsNull() || !GetIsUnlockedWeapon(weaponSheet.UniqueId))
                {
                    weapons.RemoveAt(i);
                }
            }
        }

        internal bool CanBeUnlockedWeapon(string uniqueId)
        {
            return !GetIsUnlockedWeapon(uniqueId) && _armoryPrices.TryGetWeaponPrice(uniqueId, out var price) && CanPay(price);
        }

        /// <summary>
        /// Returns whether the weapon appears in any kit of the character's starting configuration,
        /// and unlocked tells whether at least one of those kits is unlocked. The loop stops at the
        /// first unlocked kit holding the weapon. A character with no configuration gives false.
        /// </summary>
        internal bool GetCanUseWeaponByPackage(CharacterSheet character, WeaponSheet sheet, out bool unlocked)
        {
            unlocked = false;
            bool found = false;
            if (!_table.TryGetStartingConfiguration(character, out var traits))
                return false;

            for (int i = 0; i < traits.kits.Count; i++)
            {
                var kit = traits.kits[i];
                if (kit.weapons.Contains(sheet))
                {
                    found = true;
                    if (GetIsStartingKitUnlocked(character, kit))
                    {
                        unlocked = true;
                        return found;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// True when any character, or only unlocked ones if asked, has a free kit containing the
        /// weapon. Kit indices come from list positions in the configuration.
        /// </summary>
        internal bool GetIsStarterWeaponByPackage(WeaponSheet sheet, bool onlyUnlockedCharacters)
        {
            using var poolable = _playerCharacters.GetValue.Pool(out var characters);
            foreach (var character in characters)
            {
                var uniqueId = character.UniqueId;
                if (!onlyUnlockedCharacters || GetIsUnlockedCharacter(uniqueId))
                {
                    if (_table.TryGetStartingConfiguration(character, out var traits))
                    {
                        for (int i = 0; i < traits.kits.Count; i++)
                        {
                            if (GetIsStartingKitFree(uniqueId, i) && traits.kits[i].weapons.Contains(sheet))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Like GetIsStarterWeaponByPackage, but counts kits unlocked in any way, bought ones
        /// included. GetIsStartingKitUnlocked may also persist free kits as unlocked here.
        /// </summary>
        internal bool GetIsUnlockedWeaponByPackage(WeaponSheet sheet, bool onlyUnlockedCharacters)
        {
            using var poolable = _playerCharacters.GetValue.Pool(out var characters);
            foreach (var character in characters)
            {
                if (!onlyUnlockedCharacters || GetIsUnlockedCharacter(character.UniqueId))
                {
                    if (_table.TryGetStartingConfiguration(character, out var traits))
                    {
                        for (int i = 0; i < traits.kits.Count; i++)
                        {
                            var kit = traits.kits[i];
                            if (GetIsStartingKitUnlocked(character, kit) && kit.weapons.Contains(sheet))
                                return true;
                        }
                    }
                }
            }
            return false; 
        }

        /// <summary>
        /// Collects the weapons of all systems first, then drops those of other systems back to
        /// front before appending to list.
        /// </summary>
        internal void FillCanUseWeaponByPackage(WeaponSystem system, List<WeaponSheet> list, bool onlyUnlockedCharacters, bool onlyUnlockedPackages = true)
        {
            using var poolable = PoolableList<WeaponSheet>.Pool(out var temp);
            FillCanUseWeaponByPackage(temp, onlyUnlockedCharacters, onlyUnlockedPackages);

            for (int i = temp.Count - 1; i >= 0; i--)
            {
                if(temp[i].System != system)
                    temp.RemoveAt(i);
            }
            list.AddRange(temp);
        }

        /// <summary>
        /// Weapons are gathered into a pooled HashSet, so a weapon shared by several kits or
        /// characters is counted once. The set's order is not defined, so the order added to list
        /// is not stable. Existing entries of list are kept, and AddRangeNotNullNoDuplicate is
        /// meant to skip repeats.
        /// </summary>
        internal void FillCanUseWeaponByPackage(List<WeaponSheet> list, bool onlyUnlockedCharacters, bool onlyUnlockedPackages = true)
        {
            using var poolable = _playerCharacters.GetValue.Pool(out var characters);
            using var poolable2 = PoolableHashSet<WeaponSheet>.Pool(out var uniques);
            foreach (var character in characters)
            {
                if (onlyUnlockedCharacters && !GetIsUnlockedCharacter(character.UniqueId))
                    continue;

                if (_table.TryGetStartingConfiguration(character, out var traits))
                {
                    for (int i = 0; i < traits.kits.Count; i++)
                    {
                        var kit = traits.kits[i];
                        if (onlyUnlockedPackages && !GetIsStartingKitUnlocked(character, kit))
                            continue;

                        uniques.AddRangeNotNull(kit.weapons);
                    }
                }
            }
            list.AddRangeNotNullNoDuplicate(uniques);
        }

        /// <summary>
        /// Each weapon system found among the usable weapons is appended once.
        /// </summary>
        internal void FillCanUseSystemByPackage(List<WeaponSystem> list, bool onlyUnlockedCharacters, bool onlyUnlockedPackages = true)
        {
            using var poolable = PoolableList<WeaponSheet>.Pool(out var temp);
            FillCanUseWeaponByPackage(temp, onlyUnlockedCharacters, onlyUnlockedPackages);

            foreach (var weapon in temp)
            {
                list.AddNotNullNoDuplicate(weapon.System);
            }
        }

        /// <summary>
        /// Pays the credit price and records the id both as unlocked and as newly unlocked, for
        /// later announcement.
        /// </summary>
        internal bool TryUnlockWeapon(string uniqueId)
        {
            if (!CanBeUnlockedWeapon(uniqueId))
                return false;
            if (!_armoryPrices.TryGetWeaponPrice(uniqueId, out var price) || !TryPay(price))
                return false;

            var save = SaveData.GetOrCreateWeaponData(uniqueId);
            save.IsUnlocked = true;
            SaveData.NewlyUnlockedWeapons.AddNotNullNoDuplicate(uniqueId);
            CallOnUpdateCallback();
            return true;
        }

        /// <summary>
        /// Takes one id out of the newly unlocked list through TryRandomPop. The removal is not
        /// followed by a listener notification.
        /// </summary>
        internal bool TryGetNewlyUnlockedWeapon(out string uniqueId)
        {
            return SaveData.NewlyUnlockedWeapons.TryRandomPop(out uniqueId);
        }

        #region Admin
        /// <summary>
        /// Sets the flag directly; it does not add the id to the newly unlocked list.
        /// </summary>
        internal void AdminSetUnlockedWeapons(string uniqueId, bool isUnlocked)
        {
            SaveData.GetOrCreateWeaponData(uniqueId).IsUnlocked = isUnlocked;
            CallOnUpdateCallback();
        }
        #endregion 
        #endregion
    }
}
