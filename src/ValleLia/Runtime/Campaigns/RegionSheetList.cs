using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A list of regions (the ways offered, the campaign's regions...).</summary>
    [CreateAssetMenu(fileName = "RegionSheetList", menuName = "ValleLia/Campaigns/RegionSheetList")]
    public class RegionSheetList : ListValue<RegionSheet>
    { }
}
