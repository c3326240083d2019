/*
 * Unlocks a starting kit for a character as a transition. The character and kit are read from
 * their references, the macro data translates the kit into an index for that character, and that
 * index is passed to the unlock call. Each failure logs an error naming what was missing and ends
 * the coroutine, and success logs the kit with its index.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using System.Collections;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksBuyPackageTransition : TransitionView
    {
        [SerializeField] private MacroData _macro;
        [SerializeField] private CharacterReference _character;
        [SerializeField] private StartingKitReference _startingKit;

        protected override IEnumerator GetRun()
        {
            CharacterSheet character = _character.SafeGetObject();
            StartingKit startingKit = _startingKit.SafeGetObject();


            if (character.IsNull())
            {
                Debug.LogError($"You try to Buy a Starting Kit but the Character ref {_character} is null", this);
                yield break;
            }

            if (startingKit is null)
            {
                Debug.LogError($"You try to Buy a Starting Kit for the character {character} but the StartingKit ref {_startingKit} is null", this);
                yield break;
            }

            // The unlock call takes a character id and an index rather than the kit object, so
            // this lookup has to succeed before the purchase is attempted.
            if (_macro.TryGetStartingKitIndex(character, startingKit, out int index) == false)
            {
                Debug.LogError($"You try to Buy a Starting Kit {startingKit.DisplayName} for the character {character} but we can't found the index {index}", this);
                yield break;
            }

            if (_macro.TryUnlockStartingKitCharacter(character.UniqueId, index) == false)
            {
                Debug.LogError($"You try to Buy a Starting Kit {startingKit.DisplayName}[{index}] for the character {character} be the player can't buy it", this);
                yield break;
            }

            Debug.Log($"<color=cyan>UNLOCK</color> Starting Kit {startingKit.DisplayName}[{index}] for the character {character} is unlock");
        }
    }
}
