/*
 * Base type for the components that each render one aspect of an outpost entry.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    abstract class OutpostEntryUiElement : SelectableUiElement<OutpostEntry>
    {

    }
}
