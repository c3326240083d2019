using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools.Localization;

namespace Rentetor.ValleLia.TacticMap.Inspector
{
    /// <summary>The texts that pop over a unit (XP gained, coins...), each shown for a while.</summary>
    public static class CharacterFeedback
    {
        private const float Duration = 1f;

        /// <summary>The texts shown now, with their unit.</summary>
        public static readonly List<(CharacterInstance unit, string text)> Shown = new List<(CharacterInstance, string)>();

        public static IEnumerator Feedback(LocalizedStringHandler text, CharacterInstance unit)
        {
            var shown = (unit, text.GetLocalizedString());
            Shown.Add(shown);
            yield return new RentetorWaitForSeconds(Duration);
            Shown.Remove(shown);
        }
    }
}
