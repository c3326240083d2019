/*
 * Passes when the character held in the shared reference is one of the configured sheets. An empty
 * reference fails the check.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "CharacterDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/CharacterDialogCondition")]
    internal class CharacterDialogCondition : DialogCondition
    {
        [SerializeField] private List<CharacterSheet> _characters;
        [SerializeField] private CharacterReference _reference;

        protected override bool Compute()
        {
            // The reference is read on each evaluation, so the result tracks whichever character
            // was last set there.
            var character = _reference.SafeGetObject();
            if (character.IsNull())
                return false;

            return _characters.Contains(character);
        }
    }
}
