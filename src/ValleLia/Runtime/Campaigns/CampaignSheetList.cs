using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A list of campaigns (the ways offered, the campaign's regions...).</summary>
    [CreateAssetMenu(fileName = "CampaignSheetList", menuName = "ValleLia/Campaigns/CampaignSheetList")]
    public class CampaignSheetList : ListValue<CampaignSheet>
    { }
}
