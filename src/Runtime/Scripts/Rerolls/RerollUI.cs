/*
 * Binds the generic selectable-asset UI to rerolls, their reference type and reroll UI elements.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class RerollUI : SelectableAssetUI<Reroll, RerollReference, RerollUiElement> { }
}
