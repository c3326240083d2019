/*
 * Unlocks the referenced character in the macro data as a transition. It ends silently when no
 * character is set or the unlock is refused. Otherwise it logs the id and fires the character's
 * update callback so that listeners see the change.
 */
using Rentetor.ValleLia.Characters;
using System.Collections;
using UnityEngine;
using RentetorTransitionView = Rentetor.Tools.FSM.TransitionView;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksUnlockCharacterTransition : RentetorTransitionView
    {
        [SerializeField] private CharacterReference _unlockedCharacter;
        [SerializeField] private MacroData _macro;

        protected override IEnumerator GetRun()
        {
            CharacterSheet unlockedCharacter = _unlockedCharacter.SafeGetObject();

            if (unlockedCharacter.IsNull())
                yield break;

            string charId = unlockedCharacter.UniqueId;
            if (_macro.TryUnlockCharacter(charId) == false)
                yield break;


            Debug.Log($"<color=cyan>UNLOCK</color> The character {charId} is unlocked", this);

            unlockedCharacter.CallUpdateCallback(); // Refresh UI
        }
    }
}
