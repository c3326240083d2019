/*
 * Lists only the abilities a weapon gains beyond its sheet: those the context yields through the
 * mod computer, minus the sheet's own abilities and minus an optional hidden set, then hands the
 * result to the list view.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using System.Collections.Generic;
using UnityEngine;
using PopupDescriptionListController = Rentetor.ValleLia.Abilities.AbilityListContextView;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponDataPopupListView : WeaponDataUiElement
    {
        [SerializeField] private WeaponModComputer _weaponModComputer = null;
        [SerializeField] private PopupDescriptionListController _pooler = null;
        [SerializeField] private AbilityListValue _hiddenAbilities = null;

        protected override void SetUp(WeaponDataContext instance)
        {
            if (instance == null)
                return;

            // Both lists are pooled and valid only inside this block.
            using (PoolableList<Ability>.Pool(out List<Ability> displayedAbilities))
            using (PoolableList<Ability>.Pool(out List<Ability> actualAbilities))
            {
                instance.sheet.FillAbilities(actualAbilities);
                instance.FillAbilities(_weaponModComputer, displayedAbilities);
                // Example: the sheet gives A and B and the modded weapon gives A, B and C, so only
                // C remains.
                displayedAbilities.RemoveRange(actualAbilities);

                if (_hiddenAbilities.IsNotNull())
                    displayedAbilities.RemoveRange(_hiddenAbilities.GetValue);

                _pooler.SetItems(displayedAbilities);
            }
        }  
    }
}
