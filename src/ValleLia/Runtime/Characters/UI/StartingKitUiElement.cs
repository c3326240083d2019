using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Characters.UI
{
    /// <summary>A part of a starting kit's view.</summary>
    public abstract class StartingKitUiElement : SelectableUiElement<StartingKit> { }
}
