using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>The view of a region: hands it to its RegionSheetUiElements.</summary>
    public class RegionSheetUI : SelectableUI<RegionSheet, RegionSheetReference, RegionSheetUiElement> { }
}
