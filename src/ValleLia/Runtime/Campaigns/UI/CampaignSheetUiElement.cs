using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A part of a campaign's view.</summary>
    public abstract class CampaignSheetUiElement : SelectableUiElement<CampaignSheet> { }
}
