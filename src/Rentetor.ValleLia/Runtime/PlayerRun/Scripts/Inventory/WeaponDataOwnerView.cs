/*
 * Forwards the weapon's owning character to the character sheet view, or null when there is no
 * context.
 */
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools.GUI;
using UnityEngine;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataOwnerView : WeaponDataUiElement
    {
        [SerializeField] CharacterSheetUI _view;

        protected override void SetUp(WeaponDataContext context)
        {
            _view.SetInstance(context?.owner);
        }
    }
}
