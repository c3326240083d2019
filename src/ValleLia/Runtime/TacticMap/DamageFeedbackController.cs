/*
 * Keeps the damage a unit just took for half a second: FeedbackHit stores it keyed by unit, waits,
 * then removes it.
 */
using System.Collections;
using Rentetor.Helpers.Coroutines;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The damage numbers shown over a unit that is hit.</summary>
    public static class DamageFeedbackController
    {
        private static readonly System.Collections.Generic.Dictionary<CharacterInstance, int> Shown = new System.Collections.Generic.Dictionary<CharacterInstance, int>();

        public static IEnumerator FeedbackHit(CharacterInstance unit, int damage)
        {
            // A second hit overwrites the number, and whichever coroutine finishes first removes
            // it.
            Shown[unit] = damage;
            yield return new RentetorWaitForSeconds(0.5f);
            Shown.Remove(unit);
        }
    }
}
