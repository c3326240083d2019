using System.Collections.Generic;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>An armory weapon tile: its name, and its views (lock, price) handed its weapon.</summary>
    public class WeaponSheetSelectorItem : SelectorItem<WeaponSheet>
    {
        [SerializeField] private List<WeaponSheetUiElement> _views = new List<WeaponSheetUiElement>();

        protected override void OnUpdated()
        {
            base.OnUpdated();
            foreach (WeaponSheetUiElement view in _views) view.SetInstance(Item);
        }
    }
}
