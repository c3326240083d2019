/*
 * Builds the list of medal upgrades offered after a mission. For every party character it collects
 * the next-level offer of each owned ability, keeping only special actions when _onlySpecialAction
 * is set. It then makes rewardsCount weighted draws inside a RandomScope created from the given
 * seed. Weights come from the completed-region weight row by the choice's level; pairs already
 * drawn and characters at the per-character cap get 0. The drawn entries replace
 * _selectableRewards, and _noRewardCoinsValue gets coins only when nothing was drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun {
    [CreateAssetMenu(fileName = "FillMedalRewardsEntries", menuName = "MetalSlug/PlayerRun/Medal/FillMedalRewardsEntries")]
    public class FillMedalRewardsEntries : RentetorScriptableObject {
        [SerializeField] private bool _onlySpecialAction = true;
        [SerializeField] private WeightPerCompletionPerLevelTable _weight = default;
        [SerializeField] private CharacterAbilityTreesTable _abilityTreesTable = default;
        [SerializeField] private AbilityDependencyChainsTable _abilityDependencies = default;
        [SerializeField] private AbilityDescriptionsTable _descriptionsTable = default;
        [SerializeField] private AbilitiesTable _abilitiesTable = default;
        [SerializeField] private AbilitySpecialActionsTable _specialActionsTable = default;
        [SerializeField] private PartySaveData _playerParty = default;
        [SerializeField] private FullRunData _fullRun = default;
        [SerializeField] private IntValueRef _maximumUpgradePerCharacter = new IntValueRef(2);
        [SerializeField] private BoolValueRef _forceRewardCountWithoutRules = new BoolValueRef(true);
        [SerializeField] private IntValueRef _noRewardCoins = new IntValueRef(20);
        [SerializeField] private MedalRewardChoiceReference _reward = default;
        [SerializeField] private MedalRewardChoiceList _selectableRewards = default;
        [SerializeField] private IntValue _noRewardCoinsValue = default;
        private RewardChoiceContext _context = default;
        /// <summary>
        /// One context per asset, reused by every Fill; GetNewContext resets it first.
        /// </summary>
        private RewardChoiceContext Context => _context ?? (_context = new RewardChoiceContext());
        private Func<SRewardChoice, int> _getRewardWeightFunc = default;
        /// <summary>
        /// Cached selector that reads the weight ComputeRewardWeight stored on each choice.
        /// </summary>
        private Func<SRewardChoice, int> GetRewardWeightFunc => _getRewardWeightFunc ?? (_getRewardWeightFunc = (value => value.weight));
        /// <summary>
        /// Entry point for the transition and the admin window. It clears the chosen reward,
        /// empties the offered list, fills a pooled list through the inner Fill, then synchronizes
        /// the offered list from it.
        /// </summary>
        internal IEnumerator Fill(int rewardsCount, int randomSeed) {
            _reward.SafeSetObject(null);
            _selectableRewards.GetValue.Free();
            _selectableRewards.Clear();
            using (_selectableRewards.GetValue.Pool(out var rewards)) {
                using (PoolableWrapper<int> coinReward = PoolableWrapper<int>.Pool()) {
                    yield return Fill(rewards, rewardsCount, randomSeed, coinReward);
                    _selectableRewards.SafeSynchronize(rewards);
                    // coinReward.value was set by the inner Fill; the pooled wrapper is released
                    // when this using block ends.
                    _noRewardCoinsValue.SafeSet(coinReward.value);
                }
            }
        }
        internal IEnumerator Fill(List<MedalRewardChoiceContext> entries, int rewardsCount, int randomSeed, PoolableWrapper<int> coinRewards) {
            RewardChoiceContext context = GetNewContext(entries);
            // Candidate collection runs outside the RandomScope; only the draws below are made
            // inside it.
            yield return FillChoices(context, context.players, context.allChoices);
            using (new RandomScope(randomSeed)) {
                // A zero or negative count, as passed when the mission has no medal reward, skips
                // drawing entirely.
                for (int i = 0; i < rewardsCount; i++) {
                    DrawReward(context);
                }
            }
            // Example: rewardsCount 3 where no draw adds an entry leaves entries empty, so the
            // coin amount is _noRewardCoins (20 by default). Any drawn entry sets it to 0.
            coinRewards.value = !entries.IsNullOrEmpty() ? 0 : _noRewardCoins;
        }
        /// <summary>
        /// Counts distinct next-level offers across the party using the same filter as FillChoices.
        /// An offer shared by two characters counts once here, while FillChoices keeps one choice
        /// per owner.
        /// </summary>
        internal int GetCandidatesCount() {
            EChainType type = default;
            Ability requirement = default;
            using (_playerParty.PoolPlayers(out var players)) {
                using (PoolableList<Ability>.Pool(out var tmpAbilities)) {
                    using (PoolableList<Ability>.Pool(out var genericGrade)) {
                        foreach (CharacterSheet owner in players) {
                            tmpAbilities.Clear();
                            _playerParty.FillAbilities(owner, _abilitiesTable, tmpAbilities);
                            foreach (Ability ability in tmpAbilities) {
                                if (_onlySpecialAction && !_specialActionsTable.TryGetValue(ability, out _)) {
                                    continue;
                                }
                                Ability offer = _abilityDependencies.GetOffer(ability, tmpAbilities, out type, out requirement);
                                if (offer == ability || type != EChainType.NextLevel) {
                                    continue;
                                }
                                genericGrade.AddNotNullNoDuplicate(offer);
                            }
                        }
                        return genericGrade.Count;
                    }
                }
            }
        }
        /// <summary>
        /// Resets the shared context and points it at the caller's entry list, so drawn rewards
        /// land there directly. It then loads the party and picks the weight-per-level row for the
        /// run's completed-region count.
        /// </summary>
        private RewardChoiceContext GetNewContext(List<MedalRewardChoiceContext> entries) {
            RewardChoiceContext context = Context;
            context.Reset();
            context.rewards = entries;
            context.party = _playerParty;
            _playerParty.FillPlayerCharacters(context.players);
            context.completion = _fullRun.GetRegionCompletedCount();
            context.weightModifierPerLevel = _weight.GetWeightPerLevel(context.completion);
            return context;
        }
        private IEnumerator FillChoices(RewardChoiceContext context, List<CharacterSheet> candidates, List<SRewardChoice> rewardsChoice) {
            foreach (CharacterSheet candidate in candidates) {
                yield return FillChoices(context, candidate, rewardsChoice);
            }
        }
        /// <summary>
        /// Adds one choice per owned ability that has a next-level offer, yielding each choice as
        /// it is added.
        /// </summary>
        private IEnumerator FillChoices(RewardChoiceContext context, CharacterSheet owner, List<SRewardChoice> rewardsChoice) {
            AbilityTree abilityTree = _abilityTreesTable.GetAbilityTree(owner);
            using (PoolableList<Ability>.Pool(out var abilities)) {
                using (PoolableList<Ability>.Pool(out var allAbilities)) {
                    _playerParty.FillAbilities(owner, _abilitiesTable, abilities);
                    abilityTree.FillAllAbilities(allAbilities);
                    EChainType chainType = default;
                    Ability requirement = default;
                    foreach (Ability genericGrade in abilities) {
                        if (_onlySpecialAction && !_specialActionsTable.TryGetValue(genericGrade, out _)) {
                            continue;
                        }
                        Ability offer = _abilityDependencies.GetOffer(genericGrade, abilities, out chainType, out requirement);
                        // GetOffer sees all owned abilities. An offer equal to the ability itself
                        // means there is no upgrade, and other chain types are not offered.
                        if (offer == genericGrade || chainType != EChainType.NextLevel) {
                            continue;
                        }
                        SRewardChoice choice = GetChoice(owner, offer);
                        rewardsChoice.Add(choice);
                        yield return choice;
                    }
                }
            }
        }
        /// <summary>
        /// Makes one weighted draw. At first only characters under the per-character cap can win.
        /// If that draw fails and _forceRewardCountWithoutRules is on, the cap is lifted and
        /// weights are recomputed. Example: with a cap of 2 and one character already holding 2
        /// rewards, validPlayers is empty and every weight is 0; the retry re-admits that
        /// character.
        /// </summary>
        private void DrawReward(RewardChoiceContext context) {
            ComputeValidCharacter(context);
            using (context.allChoices.Pool(out var choices)) {
                ComputeRewardWeight(context, choices);
                if (!TryDraw(context, choices, out SRewardChoice drawn)) {
                    if (!_forceRewardCountWithoutRules.SafeGetOrDefault()) {
                        return;
                    }
                    ResetValidCharacter(context);
                    ComputeRewardWeight(context, choices);
                    // A second failure leaves this draw without a reward, so fewer than
                    // rewardsCount entries result.
                    if (!TryDraw(context, choices, out drawn)) {
                        return;
                    }
                }
                MedalRewardChoiceContext reward = CreateReward(drawn);
                context.AddReward(reward);
            }
        }
        private void ResetValidCharacter(RewardChoiceContext context) {
            HashSet<CharacterSheet> validPlayers = context.validPlayers;
            validPlayers.Clear();
            validPlayers.AddRangeNotNull(context.players);
        }
        private void ComputeValidCharacter(RewardChoiceContext context) {
            HashSet<CharacterSheet> validPlayers = context.validPlayers;
            validPlayers.Clear();
            foreach (CharacterSheet player in context.players) {
                // The cast reads the configured cap (2 by default); a character at or above it is
                // left out.
                if (context.CountReward(player)<(int)_maximumUpgradePerCharacter) {
                    validPlayers.Add(player);
                }
            }
        }
        private void ComputeRewardWeight(RewardChoiceContext context, List<SRewardChoice> rewardsChoice) {
            for (int index = 0; index < rewardsChoice.Count; index++) {
                SRewardChoice rewardChoice = rewardsChoice[index];
                // SRewardChoice is a struct, so the updated copy must be written back or the
                // weight is lost.
                rewardChoice.weight = ComputeRewardWeight(context, rewardChoice);
                rewardsChoice[index] = rewardChoice;
            }
        }
        /// <summary>
        /// Returns weight 0 for incomplete choices, for pairs already drawn and for owners outside
        /// validPlayers. The pair check keeps every drawn owner/ability pair distinct. Otherwise it
        /// returns the completion row's weight for the choice's level.
        /// </summary>
        private int ComputeRewardWeight(RewardChoiceContext context, SRewardChoice rewardChoice) {
            if (!rewardChoice.IsValid()) {
                return 0;
            }
            if (context.Contains(rewardChoice)) {
                return 0;
            }
            if (!context.IsValid(rewardChoice.owner)) {
                return 0;
            }
            return context.weightModifierPerLevel.GetLevelWeight(rewardChoice.level);
        }
        private bool TryDraw(RewardChoiceContext context, List<SRewardChoice> rewardsChoice, out SRewardChoice drawn) {
            return context.TryRandom(rewardsChoice, GetRewardWeightFunc, out drawn);
        }
        /// <summary>
        /// Builds a pooled AbilityContext for an offered ability, with its requirement and chain
        /// type from the dependency table and its description and type from the descriptions table.
        /// </summary>
        private AbilityContext GetContext(Ability ability) {
            Ability requirement = default;
            EChainType chainType = default;
            _abilityDependencies.TryGetRequirement(ability, out requirement, out chainType);
            _descriptionsTable.TryGetDescription(ability, out Description<Ability> description);
            AbilityType type = _descriptionsTable.GetTypeDescription(ability);
            AbilityContext context = AbilityContext.Get();
            context.ability = ability;
            context.available = true;
            context.requirement = requirement;
            context.description = description;
            context.chainType = chainType;
            context.type = type;
            return context;
        }
        /// <summary>
        /// The level comes from the offer's requirement as returned by the dependency table, not
        /// from the offer itself.
        /// </summary>
        private SRewardChoice GetChoice(CharacterSheet owner, Ability newAbility) {
            AbilityContext context = GetContext(newAbility);
            int level = _abilityDependencies.GetLevel(context.requirement);
            return new SRewardChoice { owner = owner, ability = context, level = level };
        }
        private MedalRewardChoiceContext CreateReward(SRewardChoice pick) {
            // The reward receives the context returned by pick.ability.Pool, not pick.ability.
            // RewardChoiceContext.Reset frees the choice's own context on the next fill.
            return MedalRewardChoiceContext.Pool(pick.owner, pick.ability.Pool(out AbilityContext ability), out MedalRewardChoiceContext context);
        }
        /// <summary>
        /// Candidate upgrade for one character; its weight is rewritten before every draw.
        /// </summary>
        private struct SRewardChoice {
            public CharacterSheet owner;
            public AbilityContext ability;
            public int level;
            public int weight;
            public bool IsValid() {
                return owner.IsNotNull()
                       && ability != null
                       && ability.ability.IsNotNull();
            }
            public override string ToString() => $"W{weight:0.0}:{owner?.name}.{ability?.ability?.UniqueId}";

            public void Free() {
                ability.Free();
            }
        }
        /// <summary>
        /// Working state for one fill: party players, the per-draw eligible set, the
        /// completion-based weights, all candidates and the caller's list of drawn rewards.
        /// </summary>
        private class RewardChoiceContext {
            public List<CharacterSheet> players = new List<CharacterSheet>(4);
            public HashSet<CharacterSheet> validPlayers=new HashSet<CharacterSheet>();
            public int completion;
            public WeightModifierPerLevel weightModifierPerLevel;
            public List<SRewardChoice> allChoices = new List<SRewardChoice>(4);
            public List<MedalRewardChoiceContext> rewards;
            public PartySaveData party;
            public void AddReward(MedalRewardChoiceContext reward) {
                rewards.Add(reward);
            }
            /// <summary>
            /// Frees each candidate's pooled ability context. validPlayers is rebuilt before each
            /// draw and rewards is replaced by GetNewContext, so neither is cleared here.
            /// </summary>
            public void Reset() {
                players.Clear();
                foreach (SRewardChoice choice in allChoices) {
                    choice.Free();
                }
                allChoices.Clear();
            }
            public bool TryRandom<T>(List<T> list, Func<T,int> weightFunc, out T item) {
                return list.TryRandom(weightFunc, out item, out _);
            }
            public bool Contains(SRewardChoice choice) {
                foreach (MedalRewardChoiceContext context in rewards) {
                    if (!Match(context, choice)) {
                        continue;
                    }
                    return true;
                }
                return false;
            }
            public bool IsValid(CharacterSheet owner) {
                return validPlayers.Contains(owner);
            }
            /// <summary>
            /// Linear count over the drawn rewards; ComputeValidCharacter compares it with the cap.
            /// </summary>
            public int CountReward(CharacterSheet owner) {
                int count = 0;
                foreach (MedalRewardChoiceContext reward in rewards) {
                    if (reward.Owner != owner) {
                        continue;
                    }
                    count++;
                }
                return count;
            }
            /// <summary>
            /// Compares the wrapped Ability values, so a match does not depend on which
            /// AbilityContext object each side holds.
            /// </summary>
            public bool Match(MedalRewardChoiceContext reward, SRewardChoice value) {
                return reward.Owner == value.owner && reward.Ability.ability == value.ability.ability;
            }
        }
    }
}
