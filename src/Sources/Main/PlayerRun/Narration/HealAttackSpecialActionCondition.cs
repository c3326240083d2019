using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.SpecialActions;
using UnityEngine;

/// <summary>
/// Condition made to be only used in narration. Check if the attack heal a character
/// </summary>
public class HealAttackSpecialActionCondition : CharacterNarrationReactionSACondition
{
    #region MONOBEHAVIOUR
    [SerializeField] private HealAttackCondition _condition;
    #endregion MONOBEHAVIOUR

    #region VIEW
    public override bool EvaluateCondition(SAContext attack, CharacterNarrationContext context)
    {
        // The attack context is passed as null, so the wrapped condition is evaluated from the
        // narration context alone.
        return _condition.EvaluateAttack(null, context);
    }

    #endregion VIEW
}
