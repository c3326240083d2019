using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>A part of a unit's view.</summary>
    public abstract class CharacterInstanceUiElement : SelectableUiElement<CharacterInstance> { }
}
