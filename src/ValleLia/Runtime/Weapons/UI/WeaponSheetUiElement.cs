using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Weapons.UI
{
    /// <summary>One part of a <see cref="WeaponSheetView"/>.</summary>
    public abstract class WeaponSheetUiElement : SelectableUiElement<WeaponSheet> { }
}
