/*
 * Builds weighted, seeded random weapon-mod rewards for the player party, either for a mission
 * reward list or for an outpost. FillRewardChoices resets a shared, lazily created context. It
 * then walks every character and weapon slot, turning each system's distribution table into
 * weighted SRewardChoice entries: upgrades of equipped mods, plus new mods when the slot has room.
 * DrawMods repeats a three-stage draw: a character under the per-character cap, then a weapon slot
 * weighted by how empty it is, then a mod weighted by level. CreateReward turns each pick into an
 * ArsenalModReward holding a base and a modded copy of the weapon data. Recompute rebuilds an
 * existing reward against the party's current weapon state and reports whether it still applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.Attributes.Drawers;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [CreateAssetMenu(fileName = "FillArsenalModEntries", menuName = "ValleLia/PlayerRun/Arsenal/FillArsenalModEntries")]
    public class FillArsenalModEntries : RentetorScriptableObject
    {
        /// <summary>
        /// Per-fill state shared by the draw steps. One instance is reused across fills and reset
        /// by GetNewContext; rewards is the caller's own list, so AddReward writes straight into
        /// the output.
        /// </summary>
        private class RewardChoiceContext
        {
            public readonly List<CharacterSheet> players = new List<CharacterSheet>(4);
            /// <summary>
            /// Distinct owners that have received at least one reward; AddNotNullNoDuplicate keeps
            /// nulls and repeats out.
            /// </summary>
            public readonly List<CharacterSheet> recipients = new List<CharacterSheet>(4);
            public int completion;
            /// <summary>
            /// Chosen from the completed-region count and read by GetModWeight to scale each mod by
            /// its chain level.
            /// </summary>
            public WeightModifierPerLevel weightModifierPerLevel;
            public List<ArsenalModReward> rewards;
            public PartySaveData party;

            public void AddReward(ArsenalModReward reward)
            {
                rewards.Add(reward);
                recipients.AddNotNullNoDuplicate(reward.Owner);
            }

            /// <summary>
            /// Only the two character lists are cleared here; rewards, party, completion and
            /// weightModifierPerLevel are overwritten by GetNewContext instead.
            /// </summary>
            public void Reset()
            {
                players.Clear();
                recipients.Clear();
            }

            /// <summary>
            /// Weighted overload: weightFunc gives each item's weight, and the call reports whether
            /// an item was picked.
            /// </summary>
            public bool TryRandom<T>(List<T> list, Func<T, int> weightFunc, out T item, out int index)
            {
                return list.TryRandom(weightFunc, out item, out index);
            }

            public bool TryRandom<T>(List<T> list, out T item, out int index)
            {
                return list.TryRandom(out item, out index);
            }

            /// <summary>
            /// Counts every entry currently in rewards with this owner. FillOutpost does not clear
            /// the caller's list, so entries it already held count toward the cap as well.
            /// </summary>
            public int CountRewards(CharacterSheet owner)
            {
                var result = 0;

                foreach (var reward in rewards)
                {
                    if (reward.Owner == owner)
                    {
                        result++;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// One candidate reward: a weapon slot of a character plus, once chosen, a mod. Equality
        /// ignores weight, so List.Remove in DrawMod removes the first entry with the same owner,
        /// weapon data, weapon and mod whatever its weight.
        /// </summary>
        private struct SRewardChoice : IEquatable<SRewardChoice>
        {
            public CharacterSheet owner;
            public PartySaveData.WeaponData weaponData;
            public WeaponSheet weapon;
            public WeaponModSheet mod;
            public int weight;

            public bool Equals(SRewardChoice other)
            {
                return owner == other.owner && weaponData == other.weaponData && weapon == other.weapon && mod == other.mod;
            }

            public override string ToString()
            {
                // Yields owner name, weapon id, slot id and mod name, prefixed by the weight.
                return $"W{weight:0.0}:{owner?.name}.{weaponData?.id}[{weaponData?.slotId}]+{mod?.name}";
            }
        }

        [UnityEngine.Header("Mission Reward")]
        [UnityEngine.SerializeField] private Values.IntValueRef _maxRewardsPerCharacter = new Values.IntValueRef(2);
        /// <summary>
        /// Copied into _refuseCoinsRuntime at the start of every fill.
        /// </summary>
        [UnityEngine.SerializeField] private Values.IntValueRef _refuseCoins = new Values.IntValueRef(15);

        [UnityEngine.Header("Outpost")]
        [UnityEngine.SerializeField] private int _outpostRewardsCount = 3;
        [UnityEngine.SerializeField] private Values.IntValueRef _outpostMaxRewardsPerCharacter = new Values.IntValueRef(3);

        [UnityEngine.Header("Fill choices")] 
        [UnityEngine.SerializeField] private bool _includeAllModOfTheChainInDistribution = true;
        /// <summary>
        /// Adds all AoE mods of the weapon system to the table once per slot; ignored when
        /// _useDummyAoeMod is set.
        /// </summary>
        [UnityEngine.SerializeField] private bool _includeAllAoeMod = true;
        /// <summary>
        /// When set, AoE mods at the same level as an equipped AoE mod stay offered as upgrades;
        /// otherwise only higher levels are.
        /// </summary>
        [UnityEngine.SerializeField] private bool _includeAoeWithSameLevel = true;

        [UnityEngine.SerializeField] private WeaponModComputer _modComputer;
        [UnityEngine.SerializeField] private WeaponModsTable _weaponModsTable;
        [UnityEngine.SerializeField] private WeaponModDependencyChainsTable _modDependencyChains;
        [UnityEngine.SerializeField] private WeaponsTable _weaponsTable;
        [UnityEngine.SerializeField] private WeaponSlotsConstraints _weaponSlotsConstraints;
        [UnityEngine.SerializeField] private PartySaveData _playerParty;
        [UnityEngine.SerializeField] private FullRunData _fullRun;
        [UnityEngine.SerializeField] private MacroData _macro;
        [UnityEngine.SerializeField] private Characteristic _maxSlot;
        [UnityEngine.SerializeField] private ArsenalModRewardReference _reward;
        [UnityEngine.SerializeField] private ArsenalModRewardList _selectableRewards;
        [UnityEngine.SerializeField, SubassetDrawer(AssetName = "RefuseCoins.runtimeValue")] private IntValue _refuseCoinsRuntime;
        [UnityEngine.SerializeField] private ForbiddenModAbilitiesTable _forbidden;
        [UnityEngine.SerializeField] private WeaponModAoeOverrideTable _aoeOverrideTable;
        /// <summary>
        /// When set, equipped mod ids and distribution keys are swapped for their AoE override
        /// entries before choices are built.
        /// </summary>
        [UnityEngine.SerializeField] private bool _useDummyAoeMod;
        [UnityEngine.SerializeField] private WeaponSystemModDistributionTable _weaponModDistribution;
        [UnityEngine.SerializeField] private WeightPerCompletionPerLevelTable _weightPerCompletion;

        private RewardChoiceContext _context;

        private RewardChoiceContext Context => _context ?? (_context = new RewardChoiceContext());

        private Func<SRewardChoice, int> _getRewardWeightFunc;

        /// <summary>
        /// Cached so the repeated weighted draws reuse one delegate instead of converting the
        /// method group on every call.
        /// </summary>
        private Func<SRewardChoice, int> GetRewardWeightFunc => _getRewardWeightFunc ?? (_getRewardWeightFunc = GetRewardWeight);

        /// <summary>
        /// Mission entry point: fills a pooled list, publishes it to _selectableRewards, then
        /// exposes its first entry as the current reward.
        /// </summary>
        internal IEnumerator Fill(int rewardsCount, int randomSeed)
        {
            using (_selectableRewards.GetValue.Pool(out var rewards))
            {
                // Cleared before the coroutine yields, so nothing reads a stale reward while
                // choices are rebuilt.
                _reward.SafeSetObject(null);
                rewards.Clear();
                yield return FillRewardChoices(rewards, rewardsCount, randomSeed, _maxRewardsPerCharacter);

                _selectableRewards.SafeSynchronize(rewards);
                var reward = rewards.First();
                _reward.SafeSetObject(reward);
            }
        }

        /// <summary>
        /// Appends into the caller's list without clearing it; the caller drives the returned
        /// enumerator.
        /// </summary>
        internal IEnumerator FillOutpost(List<ArsenalModReward> rewards, int randomSeed)
        {
            return FillRewardChoices(rewards, _outpostRewardsCount, randomSeed, _outpostMaxRewardsPerCharacter);
        }

        /// <summary>
        /// Rebuilds the reward's modded weapon data from the party's current weapon in that slot.
        /// It sets isValid to false when the result exceeds the weapon's slot count, when the mod
        /// is already equipped, or when a higher mod of its chain is equipped.
        /// </summary>
        internal IEnumerator Recompute(ArsenalModReward reward, PoolableWrapper<bool> isValid)
        {
            var owner = reward.Owner;
            var weaponSheet = reward.WeaponSheet;
            var baseWeaponData = reward.BaseWeaponData;
            var moddedWeaponData = reward.ModdedWeaponData;
            var weaponMod = reward.WeaponMod;

            var index = _playerParty.GetCharacterIndex(owner);

            baseWeaponData = _playerParty.GetWeaponData(index, baseWeaponData.slotId); // Reset baseWeaponData to current state.
            // Overwrites the existing modded data in place, so the reward keeps the same
            // WeaponData instance.
            CopyTo(baseWeaponData, moddedWeaponData);

            // slot comes out of TryGetSlotToReplaceBy in both branches and is passed to Setup
            // either way.
            var isReplace = _modComputer.TryGetSlotToReplaceBy(moddedWeaponData, weaponMod, out var slot);

            if (isReplace)
            {
                _modComputer.ReplaceMod(moddedWeaponData, slot, weaponMod);
            }
            else
            {
                _modComputer.AddMod(moddedWeaponData, weaponMod);
            }

            reward.Setup(owner, weaponSheet, slot, weaponMod, baseWeaponData, moddedWeaponData, isReplace);
            isValid.value = IsValid(weaponSheet, moddedWeaponData) && !baseWeaponData.mods.Contains(weaponMod.UniqueId) && !HasHigherGrade(baseWeaponData.mods, weaponMod);

            yield break;
        }

        /// <summary>
        /// Pools the candidate and choice lists for the whole coroutine. All choices are gathered
        /// before any draw, so the draws see the full set.
        /// </summary>
        private IEnumerator FillRewardChoices(List<ArsenalModReward> rewards, int rewardsCount, int randomSeed, int maxRewardsPerCharacter)
        {
            _refuseCoinsRuntime.SafeSet(_refuseCoins);

            using (PoolableList<CharacterSheet>.Pool(out var candidatesRecipients))
            using (PoolableList<SRewardChoice>.Pool(out var rewardsChoice))
            {
                var context = GetNewContext(rewards);
                candidatesRecipients.AddRange(context.players);

                yield return FillAllPossibleChoices(context, candidatesRecipients, rewardsChoice);

                // No possible choice: rewards is left exactly as it was.
                if (rewardsChoice.IsNullOrEmpty())
                {
                    yield break;
                }

                DrawMods(context, rewardsChoice, rewardsCount, randomSeed, maxRewardsPerCharacter);
            }
        }

        /// <summary>
        /// Reuses the cached context and points it at the output list and the party before reading
        /// run completion.
        /// </summary>
        private RewardChoiceContext GetNewContext(List<ArsenalModReward> purchaseableEntries)
        {
            var context = Context;
            context.Reset();
            context.rewards = purchaseableEntries;
            context.party = _playerParty;

            _playerParty.FillPlayerCharacters(context.players);

            context.completion = _fullRun.GetRegionCompletedCount();
            context.weightModifierPerLevel = _weightPerCompletion.GetWeightPerLevel(context.completion);

            return context;
        }

        private IEnumerator FillAllPossibleChoices(RewardChoiceContext context, List<CharacterSheet> candidatesRecipients, List<SRewardChoice> rewardsChoice)
        {
            foreach (var candidate in candidatesRecipients)
            {
                yield return FillChoicesForCharacter(context, candidate, rewardsChoice);
            }
        }

        /// <summary>
        /// Walks the slot ids from the slot constraints for one character and passes each usable
        /// weapon to FillChoicesForSlot.
        /// </summary>
        private IEnumerator FillChoicesForCharacter(RewardChoiceContext context, CharacterSheet candidate, List<SRewardChoice> rewardsChoice)
        {
            var index = _playerParty.GetCharacterIndex(candidate);
            var slotCount = _weaponSlotsConstraints.SlotsCount;

            for (var i = 0; i < slotCount; i++)
            {
                var slotId = _weaponSlotsConstraints.SlotId(i);

                if (!TryGetWeaponData(index, slotId, out var weaponData, out var sheet))
                {
                    continue;
                }

                // True when sheet is null (null != false) or when its System IsNull, so weapons
                // without a system yield no choices.
                if (sheet?.System.IsNull() != false)
                {
                    continue;
                }

                // Template with no mod and zero weight; FillChoicesForSlot copies it for each mod
                // it offers.
                var slot = new SRewardChoice
                {
                    owner = candidate,
                    weaponData = weaponData,
                    weapon = sheet,
                    weight = 0,
                    mod = null
                };

                yield return FillChoicesForSlot(context, slot, rewardsChoice);
            }
        }

        /// <summary>
        /// Returns false for an empty slot, meaning null weapon data or a null or empty id, after
        /// releasing the pooled data. Otherwise it resolves the weapon sheet by id.
        /// </summary>
        private bool TryGetWeaponData(int index, string slotId, out PartySaveData.WeaponData weaponData, out WeaponSheet sheet)
        {
            weaponData = _playerParty.GetWeaponData(index, slotId).Pool();
            
            if (weaponData?.id.IsNullOrEmpty(out _) != false)
            {
                weaponData.TryDispose();
                sheet = null;
                return false;
            }
            
            sheet = _weaponsTable.GetWeaponImmediate(weaponData?.id).Safe();
            var system = sheet?.System;

            if (_useDummyAoeMod)
            {
                // Rewrites each equipped mod id that has an AoE override into that override's id,
                // in the pooled data stored in the choices.
                for (var i = 0; i < weaponData.mods.Count; i++)
                {
                    if (_aoeOverrideTable.TryGetAoe(system, weaponData.mods[i], _weaponModsTable, out var aoeMod))
                    {
                        weaponData.mods[i] = aoeMod;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Slots whose system has no distribution rule yield nothing. The pooled dictionary taken
        /// from the rule's table is then edited: chain entries added, equipped and lower grades
        /// removed, upgrades consumed.
        /// </summary>
        private IEnumerator FillChoicesForSlot(RewardChoiceContext context, SRewardChoice slot, List<SRewardChoice> rewardsChoice)
        {
            var system = slot.weapon.System;

            if (!_weaponModDistribution.TryGetValue(system, out var distributionRule))
            {
                yield break;
            }

            var equipedMods = slot.weaponData.mods;
            var equipedCount = equipedMods.SafeCount();
            var maxMods = slot.weapon.GetValue(_maxSlot);
            // For example, 3 equipped mods with a maximum of 3 makes the slot full, so only
            // upgrades of equipped mods are offered.
            var slotIsFull = equipedCount >= maxMods;

            using (PoolableDictionary<WeaponModSheet, int>.Pool(distributionRule.Table, out var distributionTable))
            {
                if (_includeAllModOfTheChainInDistribution)
                {
                    IncludeAllModFromChain(system, distributionTable);
                }

                // Runs before the full-slot exit, so upgrades are offered even when no free slot
                // remains.
                UpgradeAndDowngrade(context, slot, rewardsChoice, equipedMods, distributionTable);

                if (slotIsFull)
                {
                    yield break;
                }

                // Whatever keys survived the upgrade pass become new-mod choices.
                AddRemainingAvailableMods(context, slot, rewardsChoice, distributionTable);
            }
        }

        /// <summary>
        /// Fills gaps in dependency chains: each missing chain mod takes the weight of the nearest
        /// earlier present entry, or the starting key's weight if none. For example, chain [A, B,
        /// C] with only C:2 in the table gives A:2 and B:2. Keys are snapshotted because the loop
        /// edits the dictionary.
        /// </summary>
        private void IncludeAllModFromChain(WeaponSystem system, Dictionary<WeaponModSheet, int> distributionTable)
        {
            var hasIncludedRemainingOfAoe = _includeAllAoeMod && !_useDummyAoeMod;

            using (PoolableList<WeaponModSheet>.Pool(distributionTable.Keys, out var keys))
            {
                for (var i = 0; i < keys.Count; i++)
                {
                    var key = keys[i];

                    // Moves the weight from the original key to its AoE override and continues
                    // with the override as the key.
                    if (_useDummyAoeMod && _aoeOverrideTable.TryGetAoe(system, key, out var aoe))
                    {
                        var distribution = distributionTable[key];
                        distributionTable.Remove(key);
                        distributionTable[aoe] = distribution;
                        key = aoe;
                    }
                    
                    if (!_modDependencyChains.TryGetDependencyChain(key, out var chain))
                    {
                        // The first chain-less key, when the flag is on, seeds every AoE mod of
                        // the system with its weight. Entries already in the table carry their own
                        // weight forward to later AoE mods.
                        if (hasIncludedRemainingOfAoe)
                        {
                            hasIncludedRemainingOfAoe = false;
                            using (PoolableList<WeaponModSheet>.Pool(out var aoeMods))
                            {
                                _aoeOverrideTable.Fill(system, aoeMods);
                                var distribution = distributionTable[key];

                                foreach (var mod in aoeMods)
                                {
                                    if (distributionTable.TryGetValue(mod, out var payload))
                                    {
                                        distribution = payload;
                                        continue;
                                    }

                                    distributionTable[mod] = distribution;
                                }
                            }
                        }

                        continue;
                    }

                    var distributedValue = distributionTable[key];

                    foreach (var mod in chain.Mods)
                    {
                        if (distributionTable.TryGetValue(mod, out var payload))
                        {
                            distributedValue = payload;
                            continue;
                        }

                        distributionTable[mod] = distributedValue;
                    }
                }
            };
        }

        /// <summary>
        /// Every equipped mod is removed from the table so it is never offered again. For a chained
        /// mod, lower chain entries are dropped and higher ones become upgrade choices. For a
        /// chain-less AoE mod, the choice depends on its AoE level.
        /// </summary>
        private void UpgradeAndDowngrade(
            RewardChoiceContext context, SRewardChoice slot, List<SRewardChoice> rewardsChoice, List<string> equipedMods, Dictionary<WeaponModSheet, int> distributionTable)
        {
            foreach (var modId in equipedMods)
            {
                if (!_weaponModsTable.TryGetWeaponMod(modId, out var mod))
                {
                    continue;
                }

                distributionTable.Remove(mod);

                if (!_modDependencyChains.TryGetDependencyChain(mod, out var chain))
                {
                    var system = slot.weapon.System;

                    if (_aoeOverrideTable.TryGetLevel(system, mod, out var level) && _aoeOverrideTable.TryGetLevel(system, mod, out var level2))
                    {
                        using (PoolableList<WeaponModSheet>.Pool(out var aoeMods))
                        {
                            // Example: equipped AoE level 2 with the flag on gives 2, so level 1
                            // is removed and levels 2 and 3 are offered. With the flag off it
                            // gives 3, so levels 1 and 2 are removed and only level 3 is offered.
                            var lastDistributionLevel = _includeAoeWithSameLevel ? level2 : level2 + 1;
                            
                            for (var lvl = 1; lvl < lastDistributionLevel; lvl++)
                            {
                                _aoeOverrideTable.TryFill(system, lvl, aoeMods);
                            }

                            foreach (var aoeMod in aoeMods)
                            {
                                distributionTable.Remove(aoeMod);
                            }

                            aoeMods.Clear();

                            // Level 3 is the highest filled here; the equipped mod itself is
                            // removed from the list just below.
                            for (var lvl = lastDistributionLevel; lvl < 4; lvl++)
                            {
                                _aoeOverrideTable.TryFill(system, lvl, aoeMods);
                            }

                            aoeMods.Remove(mod);

                            if (!aoeMods.IsNullOrEmpty())
                            {
                                foreach (var candidateMod in aoeMods)
                                {
                                    Upgrade(context, slot, rewardsChoice, distributionTable, candidateMod);
                                }

                                continue;
                            }
                        }
                    }

                    continue;
                }

                // Position of the equipped mod in its chain; entries before it are lower grades,
                // entries after it are upgrades.
                var index = chain.Mods.IndexOf(mod);
                Downgrade(distributionTable, chain, index);
                Upgrade(context, slot, rewardsChoice, distributionTable, chain, index);
            }
        }

        /// <summary>
        /// Removes chain entries below index from the table, so lower grades of an equipped mod
        /// never reach AddRemainingAvailableMods.
        /// </summary>
        private void Downgrade(Dictionary<WeaponModSheet, int> distributionTable, DependencyChain chain, int index)
        {
            for (var j = 0; j < index; j++)
            {
                var mod = chain.Mods[j];
                distributionTable.Remove(mod);
            }
        }

        private void Upgrade(RewardChoiceContext context, SRewardChoice slot, List<SRewardChoice> rewardsChoice, Dictionary<WeaponModSheet, int> distributionTable, DependencyChain chain, int index)
        {
            for (var j = index + 1; j < chain.Mods.Count; j++)
            {
                var upgradeMod = chain.Mods[j];

                Upgrade(context, slot, rewardsChoice, distributionTable, upgradeMod);
            }
        }

        /// <summary>
        /// Only mods still in the table are offered. Weight is the table value times GetModWeight,
        /// and zero-weight choices are dropped. The mod is removed from the table in every case, so
        /// it is not offered a second time as a new mod.
        /// </summary>
        private void Upgrade(RewardChoiceContext context, SRewardChoice slot, List<SRewardChoice> rewardsChoice, Dictionary<WeaponModSheet, int> distributionTable, WeaponModSheet upgradeMod)
        {
            if (!distributionTable.TryGetValue(upgradeMod, out var value))
            {
                return;
            }

            var candidate = slot;
            candidate.mod = upgradeMod;
            candidate.weight = value * GetModWeight(context, candidate);

            if (candidate.weight > 0)
            {
                rewardsChoice.Add(candidate);
            }

            distributionTable.Remove(upgradeMod);
        }

        /// <summary>
        /// Offers each remaining table entry as a new mod, weighted like an upgrade, keeping only
        /// positive weights.
        /// </summary>
        private void AddRemainingAvailableMods(RewardChoiceContext context, SRewardChoice slot, List<SRewardChoice> rewardsChoice, Dictionary<WeaponModSheet, int> distributionTable)
        {
            foreach (var candidate in distributionTable)
            {
                var copy = slot;
                copy.mod = candidate.Key;
                copy.weight = candidate.Value * GetModWeight(context, copy);

                if (copy.weight > 0)
                {
                    rewardsChoice.Add(copy);
                }
            }
        }

        /// <summary>
        /// All rewardsCount draws run inside a RandomScope built from the seed. A draw that finds
        /// nothing adds no reward, so fewer than rewardsCount rewards can result.
        /// </summary>
        private void DrawMods(RewardChoiceContext context, List<SRewardChoice> rewardChoices, int rewardsCount, int randomSeed, int maxRewardsPerCharacter)
        {
            using (new RandomScope(randomSeed))
            {
                for (var i = 0; i < rewardsCount; i++)
                {
                    DrawMod(context, maxRewardsPerCharacter, rewardChoices);
                }
            }
        }

        /// <summary>
        /// Works on a pooled list taken from allChoices and narrows it by character, then slot,
        /// then mod. Only the final pick is removed from allChoices.
        /// </summary>
        private void DrawMod(RewardChoiceContext context, int maxRewardsPerCharacter, List<SRewardChoice> allChoices)
        {
            using (allChoices.Pool(out var rewardChoices))
            {
                DrawCandidate(context, rewardChoices, maxRewardsPerCharacter);
                DrawSlot(context, rewardChoices);

                if (!TryDraw(context, rewardChoices, out var pick))
                {
                    return;
                }
                
                var reward = CreateReward(pick);
                context.AddReward(reward);
                allChoices.Remove(pick);
            }
        }

        /// <summary>
        /// Collects distinct owners, keeps those below maxRewardsPerCharacter, and picks one with
        /// the unweighted TryRandom. If none qualifies, the list is returned without filtering.
        /// </summary>
        private void DrawCandidate(RewardChoiceContext context, List<SRewardChoice> rewardChoices, int maxRewardsPerCharacter)
        {
            using (PoolableHashSet<CharacterSheet>.Pool(out var owners))
            {
                foreach (var slot in rewardChoices)
                {
                    owners.Add(slot.owner);
                }

                using (PoolableList<CharacterSheet>.Pool(out var candidates))
                {
                    foreach (var owner in owners)
                    {
                        if (context.CountRewards(owner) < maxRewardsPerCharacter)
                        {
                            candidates.Add(owner);
                        }
                    }

                    if (!context.TryRandom(candidates, out var picked, out _))
                    {
                        return;
                    }

                    for (var i = rewardChoices.Count - 1; i >= 0; i--)
                    {
                        if (rewardChoices[i].owner != picked)
                        {
                            rewardChoices.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one candidate per distinct weapon data, weighted by GetSlotWeight, and picks one
        /// by weight. It then keeps only choices whose weapon data is that same reference.
        /// </summary>
        private void DrawSlot(RewardChoiceContext context, List<SRewardChoice> rewardChoices)
        {
            using (PoolableHashSet<PartySaveData.WeaponData>.Pool(out var weaponDataSet))
            using (PoolableList<SRewardChoice>.Pool(out var candidates))
            {
                foreach (var slot in rewardChoices)
                {
                    if (!weaponDataSet.Contains(slot.weaponData))
                    {
                        weaponDataSet.Add(slot.weaponData);
                        var system = slot.weapon.System;

                        var candidate = new SRewardChoice
                        {
                            owner = slot.owner,
                            weaponData = slot.weaponData,
                            weapon = slot.weapon,
                            weight = GetSlotWeight(context, slot),
                            mod = null
                        };

                        if (candidate.weight > 0)
                        {
                            candidates.Add(candidate);
                        }
                    }
                }

                // If no slot has positive weight, the list stays as it was.
                if (!context.TryRandom(candidates, GetRewardWeightFunc, out var picked, out _))
                {
                    return;
                }

                var pickedSlot = picked.weaponData;

                for (var index = rewardChoices.Count - 1; index >= 0; index--)
                {
                    if (!ReferenceEquals(rewardChoices[index].weaponData, pickedSlot))
                    {
                        rewardChoices.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Final pick, weighted by each choice's stored weight.
        /// </summary>
        private bool TryDraw(RewardChoiceContext context, List<SRewardChoice> rewardsChoice, out SRewardChoice pick)
        {
            return context.TryRandom(rewardsChoice, GetRewardWeightFunc, out pick, out var _);
        }

        /// <summary>
        /// Builds base data from the party's current weapon and a modded copy of it. An AoE pick is
        /// swapped for a random AoE override of the same chain level, and the mod then replaces a
        /// slot or is added.
        /// </summary>
        private ArsenalModReward CreateReward(SRewardChoice pick)
        {
            var index = _playerParty.GetCharacterIndex(pick.owner);
            var baseWeaponData = _playerParty.GetWeaponData(index, pick.weaponData.slotId).Pool();

            var moddedWeaponData = CreateCopy(baseWeaponData);

            // Level comes from the picked mod before any AoE swap, so the override is drawn at the
            // original mod's level.
            var level = _modDependencyChains.GetLevel(pick.weapon.System, pick.mod);

            if (_aoeOverrideTable.IsAoe(pick.mod) && _aoeOverrideTable.TryGetRandom(pick.weapon.System, level, out var aoeOverride))
            {
                pick.mod = aoeOverride;
            }

            var isReplace = _modComputer.TryGetSlotToReplaceBy(moddedWeaponData, pick.mod, out var slot);

            if (isReplace)
            {
                _modComputer.ReplaceMod(moddedWeaponData, slot, pick.mod);
            }
            else
            {
                _modComputer.AddMod(moddedWeaponData, pick.mod);
            }

            return new ArsenalModReward(pick.owner, pick.weapon, slot, pick.mod, baseWeaponData, moddedWeaponData, isReplace);
        }

        /// <summary>
        /// A null source yields a fresh, empty WeaponData instead of a copy.
        /// </summary>
        private PartySaveData.WeaponData CreateCopy(PartySaveData.WeaponData source)
        {
            var result = new PartySaveData.WeaponData();

            if (source == null)
            {
                return result;
            }

            CopyTo(source, result);

            return result;
        }

        /// <summary>
        /// Copies the scalar fields and synchronizes the mods list, so result keeps its own list
        /// instance.
        /// </summary>
        private void CopyTo(PartySaveData.WeaponData source, PartySaveData.WeaponData result)
        {
            result.id = source.id;
            result.slotId = source.slotId;
            result.ammo = source.ammo;
            result.magazines = source.magazines;

            result.mods.Synchronize(source.mods);
        }

        private int GetRewardWeight(SRewardChoice rewardChoice)
        {
            return rewardChoice.weight;
        }

        /// <summary>
        /// Interpolates from max weight for an empty weapon down to min for a full one. For
        /// example, min 10, max 50, 1 of 4 mods gives 50 - 0.25 * 40 = 40. Without a distribution
        /// rule it returns 0, which excludes the slot.
        /// </summary>
        private int GetSlotWeight(RewardChoiceContext context, SRewardChoice slot)
        {
            if (!_weaponModDistribution.TryGetValue(slot.weapon.System, out var distributionRule))
            {
                return 0;
            }

            var equipedCount = slot.weaponData.mods.SafeCount();
            var maxMods = slot.weapon.GetValue(_maxSlot);
            var minMax = distributionRule.minMaxWeight.SafeGetOrDefault();
            var min = minMax.x;
            var max = minMax.y;

            return Mathf.RoundToInt(max - ((float)equipedCount / maxMods) * (max - min));
        }

        /// <summary>
        /// Returns 0 when the mod is already equipped, forbidden for this owner and weapon, locked
        /// for the system, or outranked by an equipped higher mod of its chain. Otherwise it
        /// returns the level weight for the current completion.
        /// </summary>
        private int GetModWeight(RewardChoiceContext context, SRewardChoice choice)
        {
            var mods = choice.weaponData.mods;

            if (mods.Contains(choice.mod.UniqueId) || _forbidden.Invalid(choice.owner, choice.weapon, choice.mod))
            {
                return 0;
            }

            if (!_macro.IsUnlocked(choice.weapon.System, choice.mod))
            {
                return 0;
            }

            var level = _modDependencyChains.GetLevel(choice.weapon.System, choice.mod);

            var value = context.weightModifierPerLevel.GetLevelWeight(level);

            return HasHigherGrade(mods, choice.mod) ? 0 : value;
        }

        /// <summary>
        /// True when any chain entry after this mod is equipped. Mods without a dependency chain
        /// never count as outranked.
        /// </summary>
        private bool HasHigherGrade(List<string> mods, WeaponModSheet mod)
        {
            if (!_modDependencyChains.TryGetDependencyChain(mod, out var chain))
            {
                return false;
            }

            var uniqueMods = chain.Mods;
            var foundIndex = uniqueMods.IndexOf(mod);

            for (var j = uniqueMods.Count - 1; j > foundIndex; j--)
            {
                var foundMod = uniqueMods[j];

                if (mods.Contains(foundMod.Safe()?.UniqueId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A weapon stays valid while its mod count does not exceed the max-slot characteristic of
        /// its sheet.
        /// </summary>
        private bool IsValid(WeaponSheet sheet, PartySaveData.WeaponData weaponData)
        {
            var max = sheet.GetValue(_maxSlot);

            return weaponData.mods.Count <= max;
        }
    }
}
