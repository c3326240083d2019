/*
 * Matches an attack whose recursive hit targets include a prop with a CommunicationsTent module,
 * provided its HP ratio falls within _hpRatio. The speaker is either the attacker or null, where
 * null lets the Margaret reaction use the unit closest to the attack instead.
 */
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    public class MargaretTentAttackedCondition : CharacterNarrationReactionAttackCondition
    {
        private enum ESpeaker
        {
            ClosestPlayer,
            Attacker
        }

        /// <summary>
        /// Range for CurrentHP / MaxHP, checked with IsInRange; the default (0, 1) covers the whole
        /// ratio span.
        /// </summary>
        [SerializeField]
        Vector2 _hpRatio = Vector2.up;
        [SerializeField]
        private ESpeaker _speaker;

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            using(attack.PoolTargetsHitRecursive(out var targets))
            {
                foreach(var target in targets)
                {
                    var damageable = target.Destructible;
                    // The destructible is cast to PropModule to reach its prop, so a destructible
                    // of another type would throw here.
                    if(damageable != null && ((PropModule)damageable).GetProp().HasModule<CommunicationsTent>())
                    {
                        // Float division, so 30 HP out of 120 gives 0.25 rather than an integer 0.
                        var ratio = (float)damageable.CurrentHP / (float)damageable.MaxHP;
                        // Only the first tent target found decides; an out-of-range tent returns
                        // false without checking other targets.
                        if(_hpRatio.IsInRange(ratio) == false)
                            return false;
                        if(_speaker == ESpeaker.Attacker)
                            context.speaker = attack.Attacker;
                        else
                            context.speaker = null;
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
