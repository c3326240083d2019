using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Missions.UI
{
    /// <summary>The view of a mission: hands it to its MissionSheetUiElements.</summary>
    public class MissionSheetUI : SelectableUI<MissionSheet, MissionSheetReference, MissionSheetUiElement> { }
}
