using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Weapons.UI
{
    /// <summary>The view of a weapon system (its elements show its parts).</summary>
    public class WeaponSystemUI : SelectableUI<WeaponSystem, WeaponSystemReference, WeaponSystemUiElement> { }
}
