/*
 * Base for assets that decide, from a finished movement and a narration context, whether a
 * reaction plays.
 */
using Rentetor.ValleLia.TacticMap.Narration;

namespace Rentetor.ValleLia.TacticMap.Path
{
    public abstract class CharacterNarrationReactionPathCondition : RentetorScriptableObject
    {
        public abstract bool EvaluateCondition(PathContext movement, CharacterNarrationContext context);
    }
}
