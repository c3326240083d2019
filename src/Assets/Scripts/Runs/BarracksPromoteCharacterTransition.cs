/*
 * Promotes the referenced character through the macro data as a transition. It stops quietly when
 * no character is set or the promotion is refused, and on success it logs the new prestige level
 * and fires the character's update callback.
 */
using Rentetor.ValleLia.Characters;
using System.Collections;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksPromoteCharacterTransition : TransitionView
    {
        [SerializeField] private CharacterReference _promotededCharacter;
        [SerializeField] private MacroData _macro;

        protected override IEnumerator GetRun()
        {
            CharacterSheet promotededCharacter = _promotededCharacter.SafeGetObject();

            if (promotededCharacter.IsNull())
                yield break;

            string charId = promotededCharacter.UniqueId;
            if (_macro.TryPromoteCharacter(charId) == false)
                yield break;


            Debug.Log($"<color=cyan>UNLOCK</color> The character {charId} is promoted to the level {_macro.GetPrestigeLevel(charId)}", this);
            
            promotededCharacter.CallUpdateCallback(); // Refresh UI
        }
    }
}
