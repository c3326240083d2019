/*
 * Base for assets that decide, from an attack and a narration context, whether a character
 * reaction plays.
 */
using Rentetor.ValleLia.TacticMap.Narration;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    public abstract class CharacterNarrationReactionAttackCondition : RentetorScriptableObject
    {
        public abstract bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context);
    }
}
