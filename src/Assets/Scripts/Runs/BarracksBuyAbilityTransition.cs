/*
 * Unlocks an ability for a character as a transition step. It resolves the character and the
 * ability from their references, logs an error and stops at the first missing piece, and then asks
 * the macro data to unlock the ability using the pair of unique ids. It logs the outcome either
 * way.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using System.Collections;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksBuyAbilityTransition : TransitionView
    {
        [SerializeField] private MacroData _macro;
        [SerializeField] private CharacterReference _character;
        [SerializeField] private AbilityReference _reference;

        protected override IEnumerator GetRun()
        {
            CharacterSheet character = _character.SafeGetObject();
            // The null-conditional chain yields null when the reference holds no object, so a
            // missing reference is reported by the check below instead of throwing here.
            Ability ability = _reference.SafeGetObject()?.ability.Safe();


            if (character.IsNull())
            {
                Debug.LogError($"You try to Buy an Ability but the Character ref {_character.GetName()} is null", this);
                yield break;
            }

            if (ability is null)
            {
                Debug.LogError($"You try to Buy an Ability for the character {character} but the StartingKit ref {_reference.GetName()} is null", this);
                yield break;
            }

            if (_macro.TryUnlockCharacterAbility(character.UniqueId, ability.UniqueId) == false)
            {
                Debug.LogError($"You try to Buy an Ability {ability.GetName()} for the character {character.GetName()} be the player can't buy it", this);
                yield break;
            }

            Debug.Log($"<color=cyan>UNLOCK</color> Starting Kit {ability.GetName()} for the character {character} is unlock");
        }
    }
}
