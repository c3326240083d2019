/*
 * Shows whether the selected character's starting kit is unlocked and binds the achievement that
 * unlocks it. SetUp reads the character sheet from _character and finds the kit's index in _table.
 * It then reads the unlock flag from _macro and asks _displayAchievement for a condition and
 * context, which goes to _unlockAchievement.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    public class AchievementUnlockStartingKitView : StartingKitUiElement
    {
        [SerializeField] DisplayAchievement _displayAchievement;
        [SerializeField] CharacterStartingConfigurationsTable _table;
        [SerializeField] MacroData _macro;
        [SerializeField] CharacterSheetUI _character;
        
        [SerializeField] BoolTarget _unlocked;
        [SerializeField] AchievementContextUI _unlockAchievement;

        AchievementContext _context;

        protected override void SetUp(StartingKit instance)
        {
            // Each SetUp first drops the context built by the previous one and stores what
            // TryDispose returns, so kit changes do not pile up live contexts.
            _context = _context.TryDispose();
            
            var sheet = _character.Safe()?.GetInstance();
            // With no kit, no sheet, or a kit missing from the sheet's table, the lock flag reads
            // false and the achievement view is cleared.
            if (instance is null || sheet.IsNull() || !_table.TryGetStartingKitIndex(sheet, instance, out int index)) {
                _unlocked.SafeSetValue(false);
                _unlockAchievement.Safe()?.SetInstance(null);
                return;
            }
            
            bool unlocked = _macro.GetIsStartingKitUnlocked(sheet.UniqueId, index);
            _unlocked.SafeSetValue(unlocked);

            // Create condition.
            if (_displayAchievement.TryGetCondition(sheet, instance, out var condition)) {
                // When no condition is found, _context keeps the value set at the top of SetUp,
                // and that value is what the view receives below.
                _displayAchievement.TryGetContext(condition, out _context);
            }
            
            _unlockAchievement.Safe()?.SetInstance(_context);
        }
    }
}
