using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>The region picked or shown by a screen.</summary>
    [CreateAssetMenu(fileName = "RegionSheetReference", menuName = "ValleLia/Campaigns/RegionSheetReference")]
    public class RegionSheetReference : Reference<RegionSheet>
    { }
}
