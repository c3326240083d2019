using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A localized text for each campaign (its description).</summary>
    [CreateAssetMenu(fileName = "CampaignTextTable", menuName = "ValleLia/Campaigns/CampaignTextTable")]
    public class CampaignTextTable : IdValueTable<CampaignSheet, LocalizedStringHandler>
    { }
}
