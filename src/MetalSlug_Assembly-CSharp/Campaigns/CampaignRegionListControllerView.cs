/*
 * Fills the region list view with the bound campaign's regions, or clears it with null when no
 * campaign is bound.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    internal class CampaignRegionListControllerView : CampaignSheetUiElement
    {
        [SerializeField] private RegionListControllerView _regionsController = default;

        protected override void SetUp( CampaignSheet instance )
        {
            if ( instance.IsNull() )
            {
                _regionsController.OverrideItems( null );
                return;
            }

            using ( PoolableList<RegionSheet>.Pool( out List<RegionSheet> list ) )
            {
                instance.FillRegions( list );
                
                // The pooled list goes back to the pool when the using block ends, so it is only
                // valid during this call.
                _regionsController.OverrideItems( list );
            }
        }
    }
}
