namespace Rentetor.ValleLia.TacticMap.Flow
{
    /// <summary>Where a mission objective stands.</summary>
    public enum EObjectiveStatus
    {
        None,
        Completed,
        Failed
    }
}
