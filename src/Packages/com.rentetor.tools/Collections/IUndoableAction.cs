namespace Rentetor.Tools
{
    /// <summary>A change that can be taken back.</summary>
    public interface IUndoableAction
    {
        /// <summary>Takes the change back; false when it can't be.</summary>
        bool Undo();
    }
}
