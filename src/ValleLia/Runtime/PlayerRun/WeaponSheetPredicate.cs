using Rentetor.ValleLia.Weapons;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>A rule a weapon passes or not (unlocked for the profile...): the arsenal offers only the weapons that pass it.</summary>
    internal abstract class WeaponSheetPredicate : RentetorScriptableObject
    {
        public bool Predicate(WeaponSheet weapon) => IsValid(weapon);

        protected abstract bool IsValid(WeaponSheet sheet);
    }
}
