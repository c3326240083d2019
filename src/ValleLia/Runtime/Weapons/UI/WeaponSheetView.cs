using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Weapons.UI
{
    /// <summary>The view of a weapon sheet (its elements show its parts).</summary>
    public class WeaponSheetView : SelectableUI<WeaponSheet, WeaponSheetReference, WeaponSheetUiElement> { }
}
