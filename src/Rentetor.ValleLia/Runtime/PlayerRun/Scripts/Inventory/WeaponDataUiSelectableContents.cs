/*
 * Declares the selectable weapon view and helpers that collect a weapon's abilities. The sheet's
 * abilities come first, followed by those its mods grant when a mod computer and mods are present.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    partial class WeaponDataView : SelectableUI<WeaponDataContext, WeaponDataContextReference, WeaponDataUiElement>
    {

    }
    static partial class WeaponDataContextExtensions 
    {
        /// <summary>
        /// The returned pool handle must be disposed to give the list back, as in a using block.
        /// </summary>
        public static PoolableList<Abilities.Ability> PoolAbilities(this WeaponDataContext context, ArsenalMod.WeaponModComputer weaponModComputer, out List<Abilities.Ability> abilities)
        {
            var pool = PoolableList<Abilities.Ability>.Pool(out abilities);
            context.FillAbilities(weaponModComputer, abilities);
            return pool;
        }

        public static void FillAbilities(this WeaponDataContext context, ArsenalMod.WeaponModComputer weaponModComputer, List<Abilities.Ability> abilities)
        {
            // A null context adds nothing and leaves the list unchanged.
            if(context == null)
                return;

            context.sheet.FillAbilities(abilities);
            
            if(weaponModComputer.IsNull())
                return;
            
            var mods = context.weaponData?.mods;
            if(mods.IsNullOrEmpty())
                return;

            weaponModComputer.FillAbilities(mods, context.sheet?.System, abilities);
        }
    }
}
