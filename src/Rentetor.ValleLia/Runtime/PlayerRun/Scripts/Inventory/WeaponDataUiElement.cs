/*
 * Base for elements that display one part of a weapon data context.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    abstract class WeaponDataUiElement : SelectableUiElement<WeaponDataContext>
    {
        
    }
}
