using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Characters.UI
{
    /// <summary>The view of a character: hands it to its CharacterSheetUiElements.</summary>
    public class CharacterSheetUI : SelectableUI<CharacterSheet, CharacterReference, CharacterSheetUiElement> { }
}
