namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A trampoline that throws units to another tile.</summary>
    public class Trampoline : PropModule
    {
    }
}
