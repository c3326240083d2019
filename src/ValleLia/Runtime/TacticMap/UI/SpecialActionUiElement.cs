using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>One part of a special action's view.</summary>
    public abstract class SpecialActionUiElement : SelectableUiElement<SpecialActionUiContext> { }
}
