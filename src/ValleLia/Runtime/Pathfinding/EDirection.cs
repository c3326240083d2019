namespace Rentetor.ValleLia.Pathfinding
{
    /// <summary>A side of a room or tile.</summary>
    public enum EDirection
    {
        None,
        Up,
        Right,
        Down,
        Left
    }
}
