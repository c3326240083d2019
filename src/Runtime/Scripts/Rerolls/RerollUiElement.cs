/*
 * Common base for reroll UI elements, fixing the selectable element's item type to Reroll.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public abstract class RerollUiElement : SelectableUiElement<Reroll> { }
}
