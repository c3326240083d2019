using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.TacticMap.Weapons.UI
{
    /// <summary>A part of the view of a unit's weapon during a mission.</summary>
    public abstract class WeaponInstanceUiElement : SelectableUiElement<WeaponInstance> { }
}
