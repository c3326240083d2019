/*
 * Shows the weapon sheet's display name and clears the text when there is no context or sheet.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.GUI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataNameView : WeaponDataUiElement
    {
        [SerializeField] RentetorText _text;

        protected override void SetUp(WeaponDataContext context)
        {
            if(context?.sheet == null)
            {
                _text.SafeSetText(null);
                return;
            }

            _text.SafeSetText(context.sheet.DisplayName);
        }
    }
}
