/*
 * Bridge that binds weapon mod contexts to their reference, element and UI types through the
 * generic base.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class WeaponModContextBridge : SelectableUIBride<WeaponModContext, WeaponModContextReference, WeaponModContextUiElement, WeaponModContextUI>
    {

    }
}
