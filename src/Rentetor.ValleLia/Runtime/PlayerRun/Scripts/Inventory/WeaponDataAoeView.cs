/*
 * Writes a text description of the weapon sheet's own area-of-effect pattern. With no context or
 * sheet it returns without touching the text, so the earlier description stays.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataAoeView : WeaponDataUiElement
    {
        [SerializeField] RentetorText _text;
        [SerializeField] AoEPatronDescriptor _descriptor;

        protected override void SetUp(WeaponDataContext instance)
        {
            if(instance?.sheet == null)
                return;

            var aoe = instance.sheet.Aoe;
            var aoeDescription = _descriptor.GetDescription(aoe);

            _text.SafeSetText(aoeDescription.Description);
        }
    }
}
