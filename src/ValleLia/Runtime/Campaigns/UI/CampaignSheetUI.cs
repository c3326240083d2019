using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>The view of a campaign: hands it to its CampaignSheetUiElements.</summary>
    public class CampaignSheetUI : SelectableUI<CampaignSheet, CampaignSheetReference, CampaignSheetUiElement> { }
}
