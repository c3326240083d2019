/*
 * Selectable UI that ties outpost sale entries to their reference type and element components.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostSaleEntryUI : SelectableUI<OutpostSaleEntry, OutpostSaleEntryReference, OutpostSaleEntryUiElement>
    {

    }
}
