/*
 * Character UI element showing whether a character is unlocked and which achievement unlocks it.
 * On each SetUp, the achievement context from the previous character is disposed before a new one
 * is looked up.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.ValueTarget;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class AchievementUnlockCharacterView : Rentetor.ValleLia.Characters.UI.CharacterSheetUiElement
    {
        [SerializeField] private DisplayAchievement _displayAchievement = default;
        [SerializeField] private MacroData _macro = default;
        [Space]
        [SerializeField] private BoolTarget _unlocked = default;
        [SerializeField] private AchievementContextUI _unlockAchievement = default;
        /// <summary>
        /// Owned by this view, and disposed at the start of each SetUp before it is replaced.
        /// </summary>
        private AchievementContext _context = default;

        protected override void SetUp(CharacterSheet instance)
        {
            // Disposing first means a null sheet, or a character with no unlock condition, never
            // keeps the previous character's context.
            _context = _context.TryDispose();
            if (instance.IsNull())
            {
                _unlocked.SafeSetValue(false);
                _unlockAchievement.Safe()?.SetInstance(null);
                return;
            }

            bool isUnlocked = _macro.GetIsUnlockedCharacter(instance.UniqueId);
            _unlocked.SafeSetValue(isUnlocked);

            // The context is only looked up when the character has an unlock condition; otherwise
            // the value left by TryDispose is passed to the UI.
            if (_displayAchievement.TryGetCondition(instance, out var unlockCondition))
            {
                _displayAchievement.TryGetContext(unlockCondition, out _context);
            }

            _unlockAchievement.Safe().SetInstance(_context);
        }
    }
}
