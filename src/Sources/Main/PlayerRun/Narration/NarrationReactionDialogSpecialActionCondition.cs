/*
 * Checks a saved dialog condition for a special-action narration reaction and returns its result.
 * If the condition has an owner among the living players on the action's tactic map, that unit
 * becomes the narration speaker.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.SpecialActions;
using UnityEngine;

public class NarrationReactionDialogSpecialActionCondition : CharacterNarrationReactionSACondition
{
    #region MONOBEHAVIOUR
    [SerializeField] private SavableDialogCondition _condition;
    #endregion MONOBEHAVIOUR

    #region VIEW
    public override bool EvaluateCondition(SAContext attack, CharacterNarrationContext context)
    {
        // The IsValid value is saved and reset to false around Evaluate, then put back.
        bool valid = _condition.IsValid;
        _condition.Restore(false);
        bool toReturn = _condition.Evaluate();
        _condition.Restore(valid);

        // The pooled unit collection is only valid inside this using block and is released when it
        // ends.
        using (attack.tacticMap.PoolPlayersAlive(out var unitsPooled))
        {
            if (_condition is ICharacterOwner owner
                && unitsPooled.TryGetUnitBySheet(owner.GetOwner(), out var unit))
            {
                context.speaker = unit;
            }
        }

        return toReturn;
    }
    #endregion VIEW
}
