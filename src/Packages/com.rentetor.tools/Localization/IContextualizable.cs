namespace Rentetor.Tools.Localization
{
    /// <summary>An object that a localized text can be given as its context (an achievement, a reward...).</summary>
    public interface IContextualizable
    {
    }
}
