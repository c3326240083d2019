namespace Rentetor.Tools.ValueTarget
{
    /// <summary>A flag shown (a mode: weapons or their mods...) that other views read and follow.</summary>
    public class BoolTargetGetter : ValueTargetGetter<bool>
    {
    }
}
