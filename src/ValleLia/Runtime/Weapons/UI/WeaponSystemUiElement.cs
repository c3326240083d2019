using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Weapons.UI
{
    /// <summary>One part of a <see cref="WeaponSystemUI"/>.</summary>
    public abstract class WeaponSystemUiElement : SelectableUiElement<WeaponSystem> { }
}
