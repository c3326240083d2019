namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>What happened to a status on a unit.</summary>
    public enum EStatusTransaction
    {
        Applied,
        Removed
    }
}
