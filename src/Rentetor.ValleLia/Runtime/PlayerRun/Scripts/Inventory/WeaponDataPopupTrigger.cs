/*
 * Sets the link trigger to the weapon context's unique id. When there is no context or sheet, the
 * link is cleared.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;
using UnityEngine;
using Rentetor.Tools.GUI.Popups;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataPopupTrigger : WeaponDataUiElement
    {
        [SerializeField] LinkTrigger _trigger;

        protected override void SetUp(WeaponDataContext instance)
        {
            if (instance?.sheet == null)
            {
                _trigger.SetLink(null);
                return;
            }

            _trigger.SetLink(instance.UniqueId);
        }
    }
}
