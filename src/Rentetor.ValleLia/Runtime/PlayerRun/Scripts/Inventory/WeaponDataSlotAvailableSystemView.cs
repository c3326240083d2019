/*
 * Lists the weapon systems that could go in this weapon's slot. Each system from the configured
 * list is kept only if two checks pass. The slot constraints must accept it for the slot id. The
 * mastery table must allow the owner to use it, given the abilities the party save gives that
 * owner.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools.GUI;
using UnityEngine;
using Values;
using Rentetor.Tools;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataSlotAvailableSystemView: WeaponDataUiElement
    {
        [SerializeField] WeaponSystemList _weaponSystems;
        [SerializeField] WeaponMasteryTable _mastery;
        [SerializeField] PartySaveData _playerParty;
        [SerializeField] AbilitiesTable _abilitiesTable;
        [SerializeField] WeaponSlotsConstraints _slotConstraint;

        [SerializeField] WeaponSystemUIController _controller;

        protected override void SetUp(WeaponDataContext instance)
        {
            // Without weapon data there is no slot id, so the list is emptied.
            if(instance == null || instance.weaponData == null) 
            {
                _controller.OverrideItems(null);
                return;
            }

            var slot = instance.weaponData.slotId;
            var owner = instance.owner;
            using var abilitiesPool = PoolableList<Ability>.Pool(out var abilities);
            using var result = PoolableList<WeaponSystem>.Pool(out var toSend);
            _playerParty.FillAbilities(owner, _abilitiesTable, abilities);

            // Systems keep the order of the configured list; any that fail a check are skipped.
            foreach (var system in _weaponSystems.GetValue)
            {
                if (!_slotConstraint.IsValidSlot(system, slot))
                    continue;
                
                if (!_mastery.CanUse(system, owner, abilities))
                    continue;

                toSend.Add(system);
            }
            _controller.OverrideItems(toSend);
        }
    }
}
