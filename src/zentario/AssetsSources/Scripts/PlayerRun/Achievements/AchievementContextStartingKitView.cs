/*
 * Shows the starting kit unlocked by an achievement context: the character sheet UI gets the
 * context's character, a bool target says whether a kit is unlocked, and the kit UI gets the
 * configuration for that character and kit index.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextStartingKitView : AchievementContextUiElement
    {
        [SerializeField] private CharacterStartingConfigurationsTable _startingConfigTable = default;
        [SerializeField] private Tools.ValueTarget.BoolTarget _unlockStartingKit = default;
        [SerializeField] private CharacterSheetUI _characterUI = default;
        [SerializeField] private StartingKitUI _startingKitUI = default;

        protected override void SetUp(AchievementContext instance)
        {
            // -1 means no kit, and a null context also gives -1; a kit is shown only for an index
            // of 0 or more together with a character. Example: index 2 with a character shows that
            // character's kit 2.
            var kit = instance?.startingKit ?? -1;
            var character = instance?.character;
            bool hasChar = kit >= 0 && character.IsNotNull();

            _characterUI.Safe()?.SetInstance(character);
            _unlockStartingKit.SafeSetValue(hasChar);
            if (!hasChar)
            {
                _startingKitUI.Safe()?.SetInstance((StartingKit)null);
                return;
            }

            var startConfig = _startingConfigTable.GetConfig(character, kit);
            _startingKitUI.Safe()
                .SetInstance(startConfig);
        }
    }
}
