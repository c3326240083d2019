namespace Rentetor.ValleLia.TacticMap.Flow
{
    /// <summary>Where a mission objective stands; "complete", "completed" and "succeeded" are the same status.</summary>
    public enum EObjectiveStatus
    {
        None,
        Completed,
        Failed,
        Complete = Completed,
        Succeeded = Completed
    }
}
