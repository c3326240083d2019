namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// Which of a unit's weapons to list.
    /// </summary>
    public enum EWeaponInstanceFilter
    {
        All
    }
}
