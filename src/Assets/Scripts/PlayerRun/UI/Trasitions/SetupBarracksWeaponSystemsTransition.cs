/*
 * Splits all weapon systems into two lists for the barracks screen. The common ones come from the
 * mastery table, and the others are every remaining system. Both lists are built in pooled storage
 * and published through Set.
 */
using System.Collections;
using System.Collections.Generic;

using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class SetupBarracksWeaponSystemsTransition : TransitionView
    {
        [SerializeField] private WeaponSystemList _allSystems = default;
        [SerializeField] private WeaponMasteryTable _masteries = default;
        [Space]
        [SerializeField] private WeaponSystemList _commonSystems = default;
        [SerializeField] private WeaponSystemList _otherSystems = default;

        protected override IEnumerator GetRun()
        {
            using (var commons = PoolableList<WeaponSystem>.Pool())
            using (var others = _allSystems.GetValue.Pool())
            {
                var commonsList = commons.List;
                var othersList = others.List;

                _masteries.FillCommonWeapons(commonsList);
                // What is left after removing the commons becomes the "other" systems, so no
                // system ends up in both lists.
                othersList.RemoveRange(commonsList);

                _commonSystems.Set(commonsList);
                _otherSystems.Set(othersList);
                // The pooled lists go back to the pool when the using block ends, which happens
                // only after both Set calls.
                yield break;
            }
        }
    }
}
