namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>An electric mine: a mine that gives its bonus while it stands.</summary>
    public class ElectricMine : LandMine
    {
    }
}
