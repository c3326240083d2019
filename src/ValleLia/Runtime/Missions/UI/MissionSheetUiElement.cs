using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Missions.UI
{
    /// <summary>A part of a mission's view (its preview...).</summary>
    public abstract class MissionSheetUiElement : SelectableUiElement<MissionSheet> { }
}
