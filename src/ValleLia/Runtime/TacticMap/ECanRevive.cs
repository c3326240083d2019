namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>Whether a fallen unit may be brought back.</summary>
    public enum ECanRevive
    {
        No,
        Yes
    }
}
