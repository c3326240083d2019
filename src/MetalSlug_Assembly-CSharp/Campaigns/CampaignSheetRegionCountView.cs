/*
 * Pushes the bound campaign's region count into an int target, using 0 when no campaign is bound.
 */
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    internal class CampaignSheetRegionCountView : CampaignSheetUiElement
    {
        [SerializeField] private IntTarget _count = default;

        protected override void SetUp( CampaignSheet sheet )
        {
            if ( sheet.IsNull() )
            {
                _count.SafeSetValue( 0 );
                return;
            }

            _count.SafeSetValue( sheet.RegionCount );
        }
    }
}
