using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>The view of one ability as offered (its elements show its parts).</summary>
    public class AbilityUI : SelectableUI<AbilityContext, AbilityReference, AbilityUiElement> { }
}
