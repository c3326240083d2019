/*
 * Matches when any target killed by the attack, counted recursively, is a prop carrying a Tower
 * module. The attacker becomes the speaker only when it is a player unit.
 */
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.Tools;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    public class RebelTowerDestroyedCondition : CharacterNarrationReactionAttackCondition
    {

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            using(attack.PoolTargetsKilledRecursive(out var targets))
            using(PoolableList<CharacterInstance>.Pool(out var killed))
            {
                foreach(var target in targets)
                {
                    var destructible = target.Destructible;
                    // The first tower kill ends the search; the cast requires the destructible to
                    // be a PropModule.
                    if(destructible != null && ((PropModule)destructible).GetProp().HasModule<Tower>())
                    {
                        if(attack.Attacker.IsPlayer())
                            context.speaker = attack.Attacker;
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
