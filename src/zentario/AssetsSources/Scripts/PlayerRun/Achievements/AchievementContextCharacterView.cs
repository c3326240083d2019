/*
 * Flags whether an achievement context names a character and passes that character, possibly null,
 * to the character sheet UI; a null context counts as no character.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextCharacterView : AchievementContextUiElement
    {
        [SerializeField] private Tools.ValueTarget.BoolTarget _containsCharacter = default;
        [SerializeField] private CharacterSheetUI _characterUI = default;

        protected override void SetUp(AchievementContext instance)
        {
            var character = instance?.character;

            _containsCharacter.SafeSetValue(character.IsNotNull());
            _characterUI.Safe()?.SetInstance(character);
        }
    }
}
