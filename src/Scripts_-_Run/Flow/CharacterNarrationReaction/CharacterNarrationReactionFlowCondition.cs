/*
 * Declares the base asset that decides from a narration context whether a reaction applies.
 */
using Rentetor.ValleLia.TacticMap.Narration;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    public abstract class CharacterNarrationReactionFlowCondition : RentetorScriptableObject
    {
        public abstract bool EvaluateCondition(CharacterNarrationContext context);
    }
}
