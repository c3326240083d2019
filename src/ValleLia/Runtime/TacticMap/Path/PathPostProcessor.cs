namespace Rentetor.ValleLia.TacticMap.Path
{
    /// <summary>A step the tactic map runs after a unit went along a path.</summary>
    public abstract class PathPostProcessor : ContextPostProcessor<PathContext>
    {
    }
}
