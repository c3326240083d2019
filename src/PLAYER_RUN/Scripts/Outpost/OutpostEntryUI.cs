/*
 * Selectable UI that ties outpost entries to their reference type and element components.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryUI : SelectableUI<OutpostEntry, OutpostEntryReference, OutpostEntryUiElement>
    {

    }
}
