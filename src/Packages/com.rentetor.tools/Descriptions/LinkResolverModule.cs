namespace Rentetor.Tools
{
    /// <summary>Finds the description of the object a hover link names (its id, e.g. "character/weapon").</summary>
    public abstract class LinkResolverModule : RentetorScriptableObject
    {
        public abstract bool TryGetValue(string link, out Description result);
    }
}
