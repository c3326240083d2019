/*
 * Points a link trigger at the shown weapon sheet, building a pooled weapon context with the
 * sheet, the selected character if any, and no weapon data. A null sheet clears the link.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponSheetPopupTrigger : WeaponSheetUiElement
    {
        [SerializeField] private CharacterReference _selectedCharacter = null;
        [SerializeField] private LinkTrigger _trigger = null;

        protected override void SetUp(WeaponSheet instance)
        {
            if(instance == null)
            {
                _trigger.SetLink(null);
                return;
            }

            _trigger.SetLink(instance.UniqueId);
            using (var context = StaticPooler<WeaponDataContext>.Get())
            {
                context.sheet = instance;
                context.owner = _selectedCharacter?.Object;
                context.weaponData = default;
                // This replaces the sheet id link set above, so the link ends as the context's id.
                _trigger.SetLink(context.UniqueId);
            }
        }
    }
}
