using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Characters.UI
{
    /// <summary>The view of a starting kit: hands it to its StartingKitUiElements.</summary>
    public class StartingKitUI : SelectableUI<StartingKit, StartingKitReference, StartingKitUiElement> { }
}
