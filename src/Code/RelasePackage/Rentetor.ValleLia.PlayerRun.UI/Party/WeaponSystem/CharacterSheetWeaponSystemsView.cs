/*
 * Lists the weapon systems a character can use and hands them to the controller as an override.
 * The character's ability tree is collected once and passed to the mastery table's CanUse check
 * for each system. Systems flagged as common are skipped unless _includeCommon is set. A null
 * sheet overrides the controller's items with null.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterSheetWeaponSystemsView : CharacterSheetUiElement
    {
        [SerializeField] private WeaponSystemList _systems = default;
        [SerializeField] private WeaponMasteryTable _mastery = default;
        [SerializeField] private CharacterAbilityTreesTable _abilityTreeTable = default;
        [SerializeField] private WeaponSystemUIController _controller = default;
        [SerializeField] private bool _includeCommon = false;

        protected override void SetUp(CharacterSheet sheet)
        {
            // With no sheet, the controller receives null instead of an empty list.
            if (sheet == null)
            {
                _controller.OverrideItems(null);
                return;
            }
            using (PoolableList<WeaponSystem>.Pool(out var list))
            using (PoolableList<Ability>.Pool(out var abilities))
            {
                // Abilities are gathered once and reused for every system's CanUse check.
                _abilityTreeTable.GetAbilityTree(sheet).FillAllAbilities(abilities);
                foreach (var system in _systems.GetValue)
                {
                    // With _includeCommon false, a common system is dropped even when CanUse would
                    // accept it.
                    if (_includeCommon || !_mastery.IsCommonWeapon(system))
                    {
                        if (_mastery.CanUse(system, sheet, abilities))
                        {
                            list.Add(system);
                        }
                    }
                }
                _controller.OverrideItems(list);
            }
        }
    }
}
