/*
 * Matches an attack made by a player-party unit with the weapon in its "special" slot once that
 * weapon has no ammo left, and makes the attacker the speaker.
 */
using Rentetor.ValleLia.TacticMap.Narration;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "EmptySpecialWeaponNarReacAttackCondition", menuName = "MetalSlug/TacticMap/Narration/EmptySpecialWeaponNarReacAttackCondition")]
    public class EmptySpecialWeaponNarReacAttackCondition : CharacterNarrationReactionAttackCondition
    {
        [SerializeField]
        private CharacterParty _playerParty;

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            var attacker = attack.Attacker;
            if(!_playerParty.IsInParty(attacker))
                return false;

            // Both checks are needed: the attack must use that exact special weapon instance, and
            // its CurrentAmmo must be zero or below.
            if(attacker.TryGetWeaponOnSlot("special", out var weaponInstance) && weaponInstance == attack.Weapon && weaponInstance.CurrentAmmo <= 0)
            {
                context.speaker = attacker;
                return true;
            }
            return false;
        }
    }
}
