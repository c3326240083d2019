/*
 * Matches when the attacker is the instance of a Tower prop module in the attack's graph and a
 * percentage roll passes. When the attack hits player targets, one of them becomes the speaker.
 */
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    public class RebelTowerAttackCondition : CharacterNarrationReactionAttackCondition
    {
        [SerializeField]
        private int _probability = 100;
        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            using(attack.Graph.PoolPropModules<Tower>(out var towers))
            using(attack.PoolTargetsHitRecursive(out var targets))
            {
                foreach(var tower in towers)
                {
                    // The roll is made once for each tower whose instance is the attacker, so a
                    // failed roll falls through to any further matching tower.
                    if(tower.Instance == attack.Attacker && RandomHelper.Roll100(_probability))
                    {
                        foreach(var target in targets)
                        {
                            // When several players are hit, the last one in target order becomes
                            // the speaker; if none is hit, the context speaker is left unchanged
                            // but the method still returns true.
                            if(target.IsPlayer())
                            {
                                context.speaker = target.GetCharacterTarget();
                            }
                        }
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
