/*
 * Drives a boolean UI target from a character sheet. The target is true only when a sheet is
 * present and the macro data does not report that sheet's unique id as already unlocked.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class UnlockCharacterView : CharacterSheetUiElement
    {
        [SerializeField] private MacroData _macro = default;
        [SerializeField] private BoolTarget _unlockable = default;

        protected override void SetUp(CharacterSheet instance)
        {
            // Without a sheet the target is forced off rather than left at the last character's
            // value.
            if (instance.IsNull())
            {
                _unlockable.SafeSetValue(false);
                return;
            }
            var isUnlocked = _macro.GetIsUnlockedCharacter(instance.UniqueId);
            _unlockable.SafeSetValue(!isUnlocked);
        }
    }
}
