/*
 * Tutorial condition that is true as soon as one party member has a weapon id in every slot listed
 * by the weapon slot constraints; a missing party gives false.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "AnyUnitHasNoFreeWeaponSlotTutorialCondition.tutoCondition.asset", menuName = "ValleLia/Tutorials/AnyUnitHasNoFreeWeaponSlotTutorialCondition")]
    internal class AnyUnitHasNoFreeWeaponSlotTutorialCondition : TutorialCondition
    {
        [SerializeField] private PartySaveData _party = default;
        [SerializeField] private WeaponSlotsConstraints _weaponSlots = default;

        protected override bool Compute()
        {
            if (_party.IsNull())
            {
                return false;
            }

            for (int partyIndex = 0; partyIndex < _party.Count; partyIndex++)
            {
                // Counts the filled slots of each member and compares the count with the number of
                // slots. Example: with 3 slots all holding weapons, filled reaches 3 and the
                // condition holds; with 0 slots, any member matches.
                int filled = 0;
                for (int i = 0; i < _weaponSlots.SlotsCount; i++)
                {
                    var slot = _weaponSlots.SlotId(i);
                    if (!_party.GetWeaponId(partyIndex, slot).IsNullOrEmpty())
                    {
                        filled++;
                    }
                }
                if (filled == _weaponSlots.SlotsCount)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
