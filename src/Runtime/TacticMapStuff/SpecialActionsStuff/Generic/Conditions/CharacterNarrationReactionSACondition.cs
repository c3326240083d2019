/*
 * Abstract asset base whose subclasses compute a bool from a special-action context and a
 * character narration context.
 */
using Rentetor.ValleLia.TacticMap.Narration;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.SpecialActions
{
	public abstract class CharacterNarrationReactionSACondition : RentetorScriptableObject
	{
		public abstract bool EvaluateCondition(SAContext action, CharacterNarrationContext context);
	}
}
