namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A holy fire burning on a tile.</summary>
    public class HolyFire : PropModule
    {
    }
}
