using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A part of a region's view.</summary>
    public abstract class RegionSheetUiElement : SelectableUiElement<RegionSheet> { }
}
