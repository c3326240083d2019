/*
 * Holds a campaign's display name, its ordered regions and its coin-to-credit ratio, and answers
 * lookups over the regions: by index, by reference, by contained mission, and whether a region is
 * the last one. Its id is the asset name. Regions reach callers only as copies added to lists they
 * give or take from the pool; the internal list itself is not exposed.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A campaign (a way): its regions, played in order.</summary>
    [CreateAssetMenu(fileName = "CampaignSheet", menuName = "ValleLia/Campaigns/CampaignSheet")]
    public class CampaignSheet : RentetorScriptableObject
    {
        [SerializeField] private string _displayName;
        [SerializeField] private List<RegionSheet> _regions = new List<RegionSheet>();
        /// <summary>
        /// With the default 0.5, 7 leftover coins give 3 credits, since ConvertCoinToCredit floors
        /// 3.5.
        /// </summary>
        [Tooltip("The credits a coin left at the end of the campaign gives")]
        [SerializeField] private float _coinToCreditConvertRatio = 0.5f;

        public string UniqueId => name;
        public string DisplayName => _displayName.IsNullOrEmpty() ? name : _displayName;
        public int RegionCount => _regions.Count;

        /// <summary>The credits <paramref name="coin"/> coins give (rounded down).</summary>
        public int ConvertCoinToCredit(int coin) => Mathf.FloorToInt(_coinToCreditConvertRatio * coin);

        /// <summary>
        /// Null region entries are skipped; true when any region's mission pools hold the mission.
        /// </summary>
        public bool ContainsMission(MissionSheet mission) => _regions.Exists(r => r.IsNotNull() && r.ContainsMission(mission));

        public bool TryGetRegion(int index, out RegionSheet region)
        {
            region = _regions.SafeGetWithDefault(index);
            // A null result, whether from the lookup or from an empty slot in the list, reports
            // false.
            return region.IsNotNull();
        }

        public bool TryGetRegionIndex(RegionSheet region, out int index)
        {
            // IndexOf returns the first match, so a region listed twice reports its first
            // position; -1 means absent.
            index = _regions.IndexOf(region);
            return index >= 0;
        }

        /// <summary>
        /// The Count check keeps the last-index read in range when the list is empty.
        /// </summary>
        public bool IsLastRegion(RegionSheet region) => region.IsNotNull() && _regions.Count > 0 && _regions[_regions.Count - 1] == region;

        public void FillRegions(List<RegionSheet> regions) => regions.AddRange(_regions);

        /// <summary>
        /// Takes a list from the pool, fills it with the regions and returns the disposable handle
        /// that owns it; the caller disposes it when done.
        /// </summary>
        public PoolableList<RegionSheet> PoolRegions(out List<RegionSheet> regions)
        {
            PoolableList<RegionSheet> pool = PoolableList<RegionSheet>.Pool(out regions);
            FillRegions(regions);
            return pool;
        }

        public PoolableList<RegionSheet> PoolRegions() => PoolRegions(out _);
    }
}
