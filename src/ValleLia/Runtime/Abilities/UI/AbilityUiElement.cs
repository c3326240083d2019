using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>One part of an <see cref="AbilityUI"/>.</summary>
    public abstract class AbilityUiElement : SelectableUiElement<AbilityContext> { }
}
