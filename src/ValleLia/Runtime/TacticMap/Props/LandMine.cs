namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A mine laid on a tile.</summary>
    public class LandMine : PropModule
    {
    }
}
