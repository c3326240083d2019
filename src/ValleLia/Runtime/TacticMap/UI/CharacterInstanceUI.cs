using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>The view of a unit: hands it to its CharacterInstanceUiElements.</summary>
    public class CharacterInstanceUI : SelectableUI<CharacterInstance, CharacterInstanceReference, CharacterInstanceUiElement> { }
}
