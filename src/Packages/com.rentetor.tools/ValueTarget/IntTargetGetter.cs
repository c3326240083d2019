namespace Rentetor.Tools.ValueTarget
{
    /// <summary>A number shown (a kit index, a region index...) that other views read and follow.</summary>
    public class IntTargetGetter : ValueTargetGetter<int>
    {
    }
}
