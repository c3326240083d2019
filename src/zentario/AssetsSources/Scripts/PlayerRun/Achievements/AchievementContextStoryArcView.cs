/*
 * Shows the character whose story arc contains the context's condition: the story arc table
 * resolves the condition to a character, a bool target shows whether one was found, and the
 * character sheet UI receives that character.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextStoryArcView : AchievementContextUiElement
    {
        [SerializeField] private CharacterStoryArcsTable _storyArcTable = default;
        [SerializeField] private Tools.ValueTarget.BoolTarget _unlockStoryArc = default;
        [SerializeField] private CharacterSheetUI _characterUI = default;

        protected override void SetUp(AchievementContext instance)
        {
            var cond = instance?.condition;
            // A null context passes a null condition straight to the table.
            var bHasArc = _storyArcTable.TryGetCharacter(cond, out var character);

            _unlockStoryArc.SafeSetValue(bHasArc);
            _characterUI.Safe()?.SetInstance(character);
        }
    }
}
