/*
 * Performs a weapon purchase as a transition. It reads the selected weapon sheet and stops
 * silently when none is set or the macro data reports that it cannot be unlocked. Otherwise it
 * asks the macro data to unlock the weapon by its unique id, logging an error on refusal and a
 * message on success.
 */
using System.Collections;
using UnityEngine;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Weapons;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ArmoryBuyWeaponTransition : TransitionView
    {
        [SerializeField] private MacroData _macro;
        [SerializeField] private WeaponSheetReference _weaponSheet;

        protected override IEnumerator GetRun()
        {
            WeaponSheet weaponSheet = _weaponSheet.SafeGetObject();


            if (weaponSheet.IsNull() || _macro.CanBeUnlockedWeapon(weaponSheet.UniqueId) == false)
                yield break;


            if (weaponSheet.IsNull())
            {
                Debug.LogError($"You try to Buy a Weapon but the Weapon ref {_weaponSheet} is null", this);
                yield break;
            }


            if (_macro.TryUnlockWeapon(weaponSheet.UniqueId) == false)
            {
                Debug.LogError($"You try to Buy a Weapon {weaponSheet.DisplayName} but the player can't buy it", this);
                yield break;
            }

            Debug.Log($"<color=cyan>UNLOCK</color> Weapon {weaponSheet.DisplayName} is unlock");
        }
    }
}
