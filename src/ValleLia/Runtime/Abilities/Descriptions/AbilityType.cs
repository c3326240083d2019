namespace Rentetor.ValleLia.Abilities.Descriptions
{
    /// <summary>
    /// The kind of an ability, as its description names it.
    /// </summary>
    public enum AbilityType
    {
        Passive = 0,
        SpecialAction = 1,
    }
}
