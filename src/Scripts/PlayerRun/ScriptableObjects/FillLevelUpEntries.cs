/*
 * Builds the level-up offer for the first party member whose XP allows a level-up. Fill clears the
 * shared ability list and selection, finds that member, gathers its locked abilities, its per-pool
 * weight bonuses and its candidate picks, then turns each distinct candidate into an
 * AbilityContext added to _abilityList and publishes the member through _characterToLevelUp.
 * Pooled collections come back as disposable owners held in nested using scopes, so each one is
 * returned when the block that created it ends. The public PoolChoices overload hands that
 * disposal to its caller.
 */
using System.Collections.Generic;

using UnityEngine;

using Rentetor.Tools;
using Rentetor.Tools.References;

using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;

using Values;

namespace Rentetor.ValleLia.PlayerRun {
    [CreateAssetMenu(fileName = nameof(FillLevelUpEntries), menuName = "MetalSlug/PlayerRun/LevelUp/FillLevelUpEntries")]
    public class FillLevelUpEntries : RentetorScriptableObject {
        [SerializeField]
        private MacroData _macro = default;
        [SerializeField]
        private PartySaveData _playerParty = default;
        [SerializeField]
        private XpTable _xpTable = default;
        [SerializeField]
        private AbilityReference _selectedAbility = default;
        [SerializeField]
        private AbilityList _abilityList = default;
        [SerializeField]
        private CharacterAbilityTreesTable _abilityTreesTable = default;
        [SerializeField]
        private AbilityDependencyChainsTable _abilityDependencies = default;
        [SerializeField]
        private CharacterReference _characterToLevelUp = default;
        [SerializeField]
        private AbilityDescriptionsTable _descriptionsTable = default;
        [SerializeField]
        private AbilitiesTable _abilitiesTable = default;

        [Header("Ability Pools")]
        [SerializeField]
        private BoolValue _usePools = default;
        [SerializeField]
        private CharacterAbilityPoolsTable _abilityPoolsTable = default;
        [SerializeField]
        private WeightPerCompletionPerLevelTable _specialActionWeightTable = default;
        [SerializeField]
        private FullRunData _fullRun = default;

        /// <summary>
        /// How many pools FillChoices draws from when pools are enabled; the ability-tree path does
        /// not read it.
        /// </summary>
        [SerializeField]
        private int _poolsToPickCount = 3;
        /// <summary>
        /// Fallback offer that FillAbilities adds when no candidate produced an entry, so the list
        /// is not left empty for a member that levels up.
        /// </summary>
        [SerializeField]
        private Ability _dummy = default;

        /// <summary>
        /// Handles at most one member per call, because the loop breaks after the first member that
        /// CanLevelUp accepts. The whole pick runs inside a RandomScope built from seed. If no
        /// member qualifies, _abilityList stays empty and _characterToLevelUp keeps whatever it
        /// held before.
        /// </summary>
        public void Fill(int seed) {
            using (new RandomScope(seed)) {
                // Clearing here, before the loop, is what lets FillAbilities test _abilityList for
                // emptiness when it decides whether to add the dummy.
                _abilityList.GetValue.FreeAndClear();
                _selectedAbility.SetObject(null);

                for (int i = 0, teamCount = _playerParty.Count; i < teamCount; i++) {
                    if (!_playerParty.CanLevelUp(i, _xpTable, out var newLevel, out var selectableNewLevel)) {
                        continue;
                    }

                    var character = _playerParty.GetCharacter(i);
                    List<Ability> locked;
                    // The locked list, bonuses and choices are nested so each stays valid while
                    // the inner steps read it, and they go back to their pools in reverse order.
                    using (_macro.PoolLockedAbilities(character.UniqueId, out locked)) {
                        Dictionary<AbilityPool, int> weights;
                        using (PoolBonuses(i, out weights)) {
                            List<LevelUpPick> choices;
                            using (PoolChoices(i, weights, locked, out choices)) {
                                using (PoolableList<Ability>.Pool(out var abilities)) {
                                    // Several picks can carry the same ability, or none.
                                    // AddNotNullNoDuplicate keeps one entry per ability, so picks
                                    // A, A, null, B give [A, B].
                                    foreach (var choice in choices) {
                                        abilities.AddNotNullNoDuplicate(choice.ability);
                                    }

                                    FillAbilities(abilities, i);
                                    // Releases the pooled LevelUpPick objects before the list
                                    // itself goes back to its pool.
                                    choices.FreeAndClear();
                                }
                            }
                        }
                    }

                    // The character is read again after the pooled steps, and it is published only
                    // once its offer has been filled.
                    character = _playerParty.GetCharacter(i);
                    _characterToLevelUp.SetObject(character);
                    break;
                }
            }
        }

        public WeightModifierPerLevel GetAbilityWeightModifierPerLevel(int completion) {
            return _specialActionWeightTable.GetWeightPerLevel(completion);
        }

        /// <summary>
        /// Returns the owner of the pooled choices list, and the caller must dispose it to recycle
        /// the list. With pools enabled, picks come from the character's ability pools through
        /// FillChoices; a sheet with no pools entry gives an empty list. Otherwise every ability
        /// the tree offers at level becomes a pick, and weightBonuses, the modifier and locked are
        /// not read.
        /// </summary>
        public PoolableList<LevelUpPick> PoolChoices(CharacterSheet sheet, int level, List<Ability> unitAbilities, Dictionary<AbilityPool, int> weightBonuses, WeightModifierPerLevel abilityWeightModifierPerLevel, List<Ability> locked, out List<LevelUpPick> choices) {
            var returner = PoolableList<LevelUpPick>.Pool(out choices);
            if (_usePools.GetValue) {
                if (_abilityPoolsTable.TryGetAbilityPools(sheet, out var abilityPools)) {
                    abilityPools.FillChoices(level, unitAbilities, _abilityDependencies, _poolsToPickCount, weightBonuses, abilityWeightModifierPerLevel, locked, choices, out _);
                }
            }
            else {
                using (PoolableList<Ability>.Pool(out var selectableAbilites)) {
                    var tree = _abilityTreesTable.GetAbilityTree(sheet);
                    tree.FillAbilities(level, selectableAbilites);
                    foreach (var ability in selectableAbilites) {
                        // These picks come from StaticPooler, so they need releasing like the
                        // pooled-path picks, as Fill does with FreeAndClear.
                        var pick = StaticPooler<LevelUpPick>.Get();
                        pick.ability = ability;
                        choices.Add(pick);
                    }
                }
            }

            return returner;
        }

        /// <summary>
        /// Writes one debug line: message, then for each pool a tab, its id and its bonus, e.g.
        /// "Before: \tpoolA: 2\tpoolB: 0".
        /// </summary>
        public void LogPoolWeights(int characterIndex, string message) {
            using (PoolBonuses(characterIndex, out var weights)) {
                using (PoolableStringBuilder.Pool(out var sb)) {

                    sb.Append(message);
                    sb.Append(": ");

                    foreach (var pair in weights) {
                        sb.Append('\t');
                        sb.Append(pair.Key.UniqueId);
                        sb.Append(": ");
                        sb.Append(pair.Value);
                    }

                    Debug.Log(sb, this);
                }
            }
        }

        /// <summary>
        /// Maps each of the character's pools to the bonus the party stores for that pool. The
        /// dictionary is empty when the slot has no character or no pools entry, and the caller
        /// disposes the returned owner.
        /// </summary>
        private PoolableDictionary<AbilityPool, int> PoolBonuses(int characterIndex, out Dictionary<AbilityPool, int> bonuses) {
            var result = PoolableDictionary<AbilityPool, int>.Pool(out bonuses);
            var sheet = _playerParty.GetCharacter(characterIndex);
            if (sheet.IsNotNull() && _abilityPoolsTable.TryGetAbilityPools(sheet, out var pools)) {
                foreach (var pool in pools.Pools) {
                    var count = _playerParty.GetAbilityPoolBonus(characterIndex, pool);
                    bonuses[pool] = count;
                }
            }

            return result;
        }

        private PoolableList<LevelUpPick> PoolChoices(int characterIndex, Dictionary<AbilityPool, int> weightBonuses, List<Ability> locked, out List<LevelUpPick> choices) {
            using (_playerParty.PoolAbilities(_abilitiesTable, characterIndex, out var unitAbilities)) {
                // Choices are for the level being reached, so a character at level 4 gets the
                // level 5 offers.
                var level = _playerParty.GetLevel(characterIndex) + 1;
                var sheet = _playerParty.GetCharacter(characterIndex);
                // The number of completed regions selects the weight-modifier row, so the
                // weighting depends on how far the run has gone.
                var completion = _fullRun.GetRegionCompletedCount();
                var abilityWeightModifierPerLevel = GetAbilityWeightModifierPerLevel(completion);
                return PoolChoices(sheet, level, unitAbilities, weightBonuses, abilityWeightModifierPerLevel, locked, out choices);
            }
        }

        /// <summary>
        /// Reads the character's current abilities so that each candidate resolves to the offer its
        /// dependency chain allows.
        /// </summary>
        private void FillAbilities(List<Ability> abilities, int characterIndex) {
            using (_playerParty.PoolAbilities(_abilitiesTable, characterIndex, out var unitAbilities)) {
                foreach (var ability in abilities) {
                    var context = GetContext(ability, unitAbilities);
                    _abilityList.Add(context);
                }

                // Forcefull add a _dummy if no ability is present
                if (_abilityList.GetValue.IsNullOrEmpty()) {
                    var context = GetContext(_dummy, unitAbilities);
                    _abilityList.Add(context);
                }
            }
        }

        /// <summary>
        /// The context carries the offer from GetOffer, which may differ from ability, along with
        /// its chain type and requirement. When no description is found, description keeps whatever
        /// TryGetDescription outputs on failure. Every context built here is marked available.
        /// </summary>
        private AbilityContext GetContext(Ability ability, List<Ability> unitAbilities) {
            var offer = _abilityDependencies.GetOffer(ability, unitAbilities, out var chainType, out var requirement);

            _descriptionsTable.TryGetDescription(offer, out var description);
            var type = _descriptionsTable.GetTypeDescription(offer);

            var context = AbilityContext.Get();
            context.ability = offer;
            context.available = true;
            context.requirement = requirement;
            context.description = description;
            context.chainType = chainType;
            context.type = type;
            return context;
        }
    }
}
