/*
 * Maps dialog conditions to pooled achievement contexts by looking them up in character, story
 * arc, starting kit, ability and text tables, and shows a context for a while once its condition
 * is met. TryGetContext builds the contexts for TryDisplay, CancelValidation and Fill alike;
 * TryDisplay and CancelValidation dispose theirs, while Fill hands them to its caller. The
 * TryGetCondition overloads and PoolLockedAchievements go the other way, from game data to
 * conditions, and a demo flag switches character lookups to a separate table.
 */
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.Platforms;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [CreateAssetMenu(fileName = "DisplayAchievement", menuName = "ValleLia/PlayerRun/Narration/DisplayAchievement")]
    public class DisplayAchievement : RentetorScriptableObject
    {
        [SerializeField] private AchievementPlatform _platform = default;
        [SerializeField] private AchievementContextReference _reference = default;
        [SerializeField] private AbilityUnlockConditionsTable _abilityConditions = default;
        [SerializeField] private CharacterUnlockConditionsTable _characterConditions = default;
        [SerializeField] private CharacterStoryArcsTable _storyArcs = default;
        [SerializeField] private BarracksPriceTable _barracksPricesTable = default;
        [SerializeField] private CharacterStartingConfigurationsTable _startingKitTable = default;
        [SerializeField] private NarrationConditionTextTable _displayName = default;
        [SerializeField] private NarrationConditionTextTable _description = default;
        [SerializeField] private BoolValue _isDemo = default;
        [SerializeField] private CharacterUnlockConditionsTable _demoCharacterConditions = default;
        /// <summary>
        /// Characters whose achievements stay allowed in the demo even when their condition is
        /// missing from the demo table.
        /// </summary>
        [SerializeField] private List<CharacterSheet> _demoDialogValidCharacterss = default;
        /// <summary>
        /// Seconds the context stays published before the reset, then seconds waited after the
        /// reset before the context is disposed.
        /// </summary>
        [SerializeField] private float _delayBeforeSetNull = 2;
        [SerializeField] private float _delayAfterSetNull = 1;

        [SerializeField] private AudioPlayer _audioPlayer = default;
        [SerializeField] private AudioEvent _sfx = default;

        /// <summary>
        /// True only in the demo, for a condition outside the demo table whose context names a
        /// character not in the allowed list; no demo flag, no context or an allowed character give
        /// false.
        /// </summary>
        public bool CancelValidation(SavableDialogCondition condition)
        {
            if (_isDemo.IsNotNull() && _isDemo.GetValue && !_demoCharacterConditions.TryGetKey(condition, out _))
            {
                if (TryGetContext(condition, out AchievementContext achiement))
                {
                    using (achiement)
                    {
                        if (_demoDialogValidCharacterss.Contains(achiement.character))
                        {
                            return false;
                        }
                    }
                    
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Coroutine: does nothing in the demo; otherwise waits for the platform unlock, then, if a
        /// context exists, plays the sound and publishes it. Example: delays of 2 and 1 keep it
        /// published for 2 seconds and dispose it 3 seconds after publishing.
        /// </summary>
        public IEnumerator TryDisplay(SavableDialogCondition condition)
        {
            if(_isDemo.SafeGetValue()) yield break;

            if (_platform.IsNotNull())
            {
                yield return _platform.UnlockAchievement(condition);
            }

            if (!TryGetContext(condition, out AchievementContext achievement))
            {
                yield break;
            }

            using (achievement)
            {
                _audioPlayer.SafePlay(_sfx);
                _reference.SetObject(achievement);
                yield return new RentetorWaitForSeconds(_delayBeforeSetNull);
                // The reset comes before disposal, so the shared reference never holds a disposed
                // context.
                _reference.Reset();
                yield return new RentetorWaitForSeconds(_delayAfterSetNull);
            }
        }

        /// <summary>
        /// Builds a context only for conditions that resolve to a character, adds the ability,
        /// starting kit, name and description wherever a table knows the condition, and succeeds
        /// only when the display name is not empty.
        /// </summary>
        public bool TryGetContext(SavableDialogCondition condition, out AchievementContext achievement)
        {
            if(condition.IsNull()
                || !TryGetCharacter(condition, out var character))
            {
                achievement = null;
                return false;
            }

            achievement = StaticPooler<AchievementContext>.Get();
            achievement.character = character;
            achievement.condition = condition;
            // -1 means no starting kit until the barracks table supplies one.
            achievement.startingKit = -1;

            if (_abilityConditions.TryGetKey(condition, out var ability))
            {
                achievement.ability = ability;
            }
            // A starting kit entry replaces the character found earlier with the kit's owner.
            if (_barracksPricesTable.TryGetStartingKit(condition, out character, out var kit))
            {
                achievement.character = character;
                achievement.startingKit = kit;
            }
            if (_displayName.TryGetValue(condition, out var displayName))
            {
                achievement.displayName = displayName;
            }
            if (_description.TryGetValue(condition, out var description))
            {
                achievement.description = description;
            }

            return !achievement.DisplayName.IsNullOrEmpty();
        }

        public bool TryGetCondition(CharacterSheet instance, out SavableDialogCondition condition)
        {
            if(_isDemo.SafeGetValue() && _demoCharacterConditions.TryGetValue(instance, out condition)) return true;

            return _characterConditions.TryGetValue(instance, out condition);
        }

        /// <summary>
        /// Finds the kit's index in the character's configuration, then the barracks price for that
        /// index, and returns the price's condition; the result is null when either lookup fails.
        /// </summary>
        public bool TryGetCondition(CharacterSheet sheet, StartingKit instance, out SavableDialogCondition condition)
        {
            condition = null;
            if(_startingKitTable.TryGetStartingKitIndex(sheet, instance, out var kitIndex)
                && _barracksPricesTable.TryGetStartingKitPrice(sheet, kitIndex, out var price))
            {
                condition = price.Condition;
            }

            return condition.IsNotNull();
        }

        public bool TryGetCondition(Ability instance, out SavableDialogCondition condition)
        {
            return _abilityConditions.TryGetValue(instance, out condition);
        }

        /// <summary>
        /// Gathers the distinct conditions of a character's abilities, starting kits and story arc
        /// dialogs, then adds to the collection each context that TryGetContext accepts. A null
        /// sheet adds nothing; the caller owns the added contexts.
        /// </summary>
        public void Fill(CharacterSheet sheet, ICollection<Ability> abilities, ICollection<AchievementContext> achievements)
        {
            if(sheet.IsNull()) return;
            using (PoolableList<SavableDialogCondition>.Pool(out var conditions))
            {
                SavableDialogCondition condition = null;
                foreach (Ability ability in abilities.Safe())
                {
                    if (TryGetCondition(ability, out condition))
                        conditions.AddNotNullNoDuplicate(condition);
                }
                if (_startingKitTable.TryGetStartingConfiguration(sheet, out var config))
                {
                    foreach (StartingKit kit in config.kits)
                    {
                        if (TryGetCondition(sheet, kit, out condition))
                            conditions.AddNotNullNoDuplicate(condition);
                    }
                }
                if (_storyArcs.TryGet(sheet, out var arc))
                {
                    using (PoolableList<ConditionalStoryArcDialog>.Pool(out var dialogs))
                    {
                        arc.Fill(dialogs);
                        foreach (var dialog in dialogs)
                        {
                            conditions.AddNotNullNoDuplicate(dialog.condition);
                        }
                    }
                }

                foreach (var condition0 in conditions)
                {
                    if (TryGetContext(condition0, out var achievement))
                    {
                        achievements.Add(achievement);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pool handle of the dictionary also given out through locked, after the
        /// character, barracks, story arc and ability tables have each added their locked
        /// conditions.
        /// </summary>
        public PoolableDictionary<SavableDialogCondition, string> PoolLockedAchievements(out Dictionary<SavableDialogCondition, string> locked)
        {
            var pooled = PoolableDictionary<SavableDialogCondition, string>.Pool(out locked);

            _characterConditions.FillLocked(locked);
            _barracksPricesTable.FillLocked(locked);
            _storyArcs.FillLocked(locked);
            _abilityConditions.FillLocked(locked);

            return pooled;
        }

        /// <summary>
        /// Resolves a condition's character in priority order: the demo table in the demo, then the
        /// character table, story arcs, barracks starting kits, and last the condition's own owner.
        /// Example: a condition known only to a story arc gives that arc's character.
        /// </summary>
        bool TryGetCharacter(SavableDialogCondition condition, out CharacterSheet character)
        {
            if(_isDemo.SafeGetValue() && _demoCharacterConditions.TryGetKey(condition, out character)) return true;

            if (_characterConditions.TryGetKey(condition, out character)
                || _storyArcs.TryGetCharacter(condition, out character)
                || _barracksPricesTable.TryGetStartingKit(condition, out character, out _))
            {
                return true;
            }

            if (condition is ICharacterOwner owner)
            {
                character = owner.GetOwner();
            }

            return character.IsNotNull();
        }
    }
}
