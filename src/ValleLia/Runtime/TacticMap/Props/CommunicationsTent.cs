namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>Margaret's communications tent, a prop the enemies may attack.</summary>
    public class CommunicationsTent : PropModule
    {
    }
}
