namespace Rentetor.ValleLia.TacticMap.Flow
{
    /// <summary>Where a mission objective stands (locked: not to be completed yet); "complete", "completed" and "succeeded" are the same status.</summary>
    public enum EObjectiveStatus
    {
        None,
        Completed,
        Failed,
        Locked,
        Complete = Completed,
        Succeeded = Completed
    }
}
