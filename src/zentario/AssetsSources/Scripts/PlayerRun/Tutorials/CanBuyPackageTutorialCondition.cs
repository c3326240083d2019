/*
 * Tutorial condition that is true when any unlocked player character with a starting configuration
 * has a kit that is still locked but can be unlocked; it stops at the first such kit.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "CanBuyPackageTutorialCondition.tutoCondition.asset", menuName = "ValleLia/Tutorials/CanBuyPackageTutorialCondition")]
    internal class CanBuyPackageTutorialCondition : TutorialCondition
    {
        [SerializeField] private CharacterList _playerCharacters = default;
        [SerializeField] private MacroData _macro = default;
        [SerializeField] private CharacterStartingConfigurationsTable _startConfiguration = default;

        protected override bool Compute()
        {
            // Characters without a starting configuration, or not yet unlocked, are skipped, so
            // only kits the player could act on count.
            foreach (var character in _playerCharacters.GetValue)
            {
                if (_startConfiguration.TryGetStartingConfiguration(character, out var curStartConfig))
                {
                    string characterId = character.UniqueId;
                    if (_macro.GetIsUnlockedCharacter(characterId))
                    {
                        foreach (var startKit in curStartConfig.kits)
                        {
                            // Both checks are needed: a kit that is already unlocked and one that
                            // cannot be unlocked yet are both ignored.
                            if (!_macro.GetIsStartingKitUnlocked(character, startKit) && _macro.CanStartingKitBeUnlocked(character, startKit))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
