using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>All the campaigns, found by id; their regions found by id.</summary>
    [CreateAssetMenu(fileName = "CampaignsTable", menuName = "ValleLia/Campaigns/CampaignsTable")]
    public class CampaignsTable : RentetorScriptableObject
    {
        [SerializeField] private List<CampaignSheet> _campaigns = new List<CampaignSheet>();

        /// <summary>The campaign <paramref name="region"/> is part of.</summary>
        public bool TryGetCampaign(RegionSheet region, out CampaignSheet campaign)
        {
            campaign = _campaigns.Find(c => c.IsNotNull() && c.TryGetRegionIndex(region, out _));
            return campaign.IsNotNull();
        }

        public CampaignSheet GetSheet(string uniqueId) => _campaigns.Find(c => c.IsNotNull() && c.UniqueId == uniqueId);

        /// <summary>Adds every campaign.</summary>
        public void FillCampaign(List<CampaignSheet> campaigns) => campaigns.AddRangeNotNullNoDuplicate(_campaigns);

        /// <summary>Adds the regions of the given ids, in the ids' order.</summary>
        public void Fill(List<string> regionIds, List<RegionSheet> regions)
        {
            using (PoolableList<RegionSheet>.Pool(out List<RegionSheet> all))
            {
                foreach (CampaignSheet campaign in _campaigns)
                {
                    campaign.Safe()?.FillRegions(all);
                }
                foreach (string id in regionIds)
                {
                    RegionSheet region = all.Find(r => r.IsNotNull() && r.UniqueId == id);
                    if (region.IsNotNull()) regions.Add(region);
                }
            }
        }
    }
}
