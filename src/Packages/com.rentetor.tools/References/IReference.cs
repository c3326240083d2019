namespace Rentetor.Tools.References
{
    /// <summary>A reference seen without its object's type.</summary>
    public interface IReference
    {
        bool HasValue { get; }
    }
}
