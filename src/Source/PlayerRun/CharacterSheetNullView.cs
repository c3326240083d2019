/*
 * Reports through a bool target whether the element has no character sheet, so other UI can react
 * to an empty slot.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/Team Selection/UI/CharacterSheetNullView")]
    internal class CharacterSheetNullView : CharacterSheetUiElement
    {
        [SerializeField] private BoolTarget _isNull;

        protected override void SetUp(CharacterSheet instance)
        {
            _isNull.SafeSetValue(instance == null);
        }
    }
}
