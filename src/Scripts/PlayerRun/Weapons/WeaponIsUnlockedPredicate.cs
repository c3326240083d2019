/*
 * Accepts a weapon sheet only when the sheet exists and the macro data reports its unique id as
 * unlocked. A null sheet is rejected before the lookup.
 */
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "WeaponIsUnlockedPredicate.predicate.asset", 
                     menuName = "MetalSlug/PlayerRun/WeaponIsUnlockedPredicate")]
    internal class WeaponIsUnlockedPredicate : WeaponSheetPredicate
    {
        [SerializeField] private MacroData _macro = default;
        protected override bool IsValid(WeaponSheet sheet)
        {
            if(sheet.IsNull()) return false;
            return _macro.GetIsUnlockedWeapon(sheet.UniqueId);
        }
    }
}
