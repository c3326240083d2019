/*
 * Picks the area-of-effect pattern shown in the grid. The first of the weapon's abilities, mods
 * included, that has an entry in the override table decides it. Otherwise the sheet's own pattern
 * is used, and null when there is no sheet.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataAoeGridView : WeaponDataUiElement
    {
        [SerializeField] AoEPatronView _view;
        [SerializeField] AbilityAoeOverrideTable _aoeOverrideTable;
        [SerializeField] WeaponModComputer _weaponModComputer;

        protected override void SetUp(WeaponDataContext sheet)
        {
            var aoe = GetAoe(sheet);
            _view.Setup(aoe);
        }

        AoEPatron GetAoe(WeaponDataContext sheet) 
        {
            AoEPatron aoePatron = default;
            if(sheet == null || sheet.sheet == null)
                return null;

            // The using returns the pooled ability list even when a match returns early.
            using(sheet.PoolAbilities(_weaponModComputer, out var abilities))
                foreach(var ability in abilities)
                {
                    if(_aoeOverrideTable.TryGetAoe(ability, out aoePatron))
                        return aoePatron;
                }
        
            return sheet.sheet.Aoe;
        }
    }
}
