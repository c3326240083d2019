/*
 * Tutorial condition that is true when some unlocked player character with a starting
 * configuration has more than one unlocked kit.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "CanChangePackageTutorialCondition.tutoCondition.asset", menuName = "ValleLia/Tutorials/CanChangePackageTutorialCondition")]
    internal class CanChangePackageTutorialCondition : TutorialCondition
    {
        [SerializeField] private CharacterList _playerCharacters = default;
        [SerializeField] private MacroData _macro = default;
        [SerializeField] private CharacterStartingConfigurationsTable _startConfiguration = default;


        protected override bool Compute()
        {
            foreach (var character in _playerCharacters.GetValue)
            {
                if (_startConfiguration.TryGetStartingConfiguration(character, out var curStartConfig))
                {
                    string characterId = character.UniqueId;
                    if (_macro.GetIsUnlockedCharacter(characterId))
                    {
                        // The count restarts for each character, so kits are never added up across
                        // characters.
                        int countAvailableStartKit = 0;
                        foreach (var startKit in curStartConfig.kits)
                        {
                            if (_macro.GetIsStartingKitUnlocked(character, startKit))
                            {
                                // Returns at the second unlocked kit. Example: kits that are
                                // locked, unlocked, unlocked give counts 1 then 2, and 2 > 1
                                // returns true; a single unlocked kit never does.
                                if (++countAvailableStartKit > 1)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
