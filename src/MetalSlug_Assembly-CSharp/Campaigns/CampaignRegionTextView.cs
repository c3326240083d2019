/*
 * Shows the bound campaign's region count as text, using 0 when no campaign is bound.
 */
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignRegionTextView : CampaignSheetUiElement
    {
        [SerializeField] private RentetorText _region = default;

        protected override void SetUp( CampaignSheet instance )
        {
            int count = instance.IsNotNull() ? instance.RegionCount : 0;
            // The plural needs more than one: 0 gives "0 Region", 1 gives "1 Region", 3 gives "3
            // Regions".
            _region.SafeSetText( $"{count} Region{( count > 1 ? "s" : string.Empty )}" );
        }
    }
}
