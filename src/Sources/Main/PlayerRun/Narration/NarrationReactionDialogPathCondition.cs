/*
 * Evaluates a saved dialog condition for a movement narration reaction. If the condition's owner
 * is a living player on the path's graph, that unit becomes the narration speaker.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.Path;
using UnityEngine;

public class NarrationReactionDialogPathCondition : CharacterNarrationReactionPathCondition
{
    #region MONOBEHAVIOUR
    [SerializeField] private SavableDialogCondition _condition;
    #endregion MONOBEHAVIOUR

    #region VIEW
    public override bool EvaluateCondition(PathContext movement, CharacterNarrationContext context)
    {
        // The prior IsValid is kept, Evaluate runs from a false state, and the kept value is then
        // restored.
        bool valid = _condition.IsValid;
        _condition.Restore(false);
        bool toReturn = _condition.Evaluate();
        _condition.Restore(valid);

        // The speaker is set whatever Evaluate returned; if no living player matches the owner,
        // context.speaker keeps its previous value.
        using (movement.Graph.PoolPlayersAlive(out var unitsPooled))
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
