using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>Tells the weapons the profile has unlocked (the starters and those unlocked in the armory).</summary>
    [CreateAssetMenu(fileName = "WeaponSheetPredicate", menuName = "ValleLia/PlayerRun/WeaponSheetPredicate")]
    internal class WeaponSheetPredicate : RentetorScriptableObject
    {
        [SerializeField] private MacroData _macro;

        public bool Predicate(WeaponSheet weapon) => weapon != null && _macro.GetIsUnlockedWeapon(weapon.UniqueId);
    }
}
