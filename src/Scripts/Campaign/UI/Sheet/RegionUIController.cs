/*
 * Region-specific item controller that closes the generic base over the region sheet types.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    [AddComponentMenu("MetalSlug/Regions/UI/RegionUIController")]
    internal class RegionUIController : UIControllerItem<RegionSheet, RegionSheetReference, RegionSheetUiElement, RegionSheetUI> { }
}
