using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Characters.UI
{
    /// <summary>A part of a character's view.</summary>
    public abstract class CharacterSheetUiElement : SelectableUiElement<CharacterSheet> { }
}
