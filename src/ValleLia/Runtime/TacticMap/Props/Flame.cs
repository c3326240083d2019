namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A fire burning on a tile.</summary>
    public class Flame : PropModule
    {
    }
}
