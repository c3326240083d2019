using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>The campaign (way) picked or shown by a screen.</summary>
    [CreateAssetMenu(fileName = "CampaignSheetReference", menuName = "ValleLia/Campaigns/CampaignSheetReference")]
    public class CampaignSheetReference : Reference<CampaignSheet>
    { }
}
