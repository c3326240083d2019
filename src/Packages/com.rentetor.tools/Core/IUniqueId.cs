namespace Rentetor.Tools
{
    /// <summary>An object known by a stable id (used as its key in the saves).</summary>
    public interface IUniqueId
    {
        string UniqueId { get; }
    }
}
