/*
 * Builds the region icons of a campaign, picking for each region its completed or uncompleted
 * sprite from boss kill counts held in the macro data. Besides the base registration it listens
 * for macro updates and re-applies the current sheet on each one, so the icons follow progress.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignSheetRegionIconView : CampaignIconView
    {
        [SerializeField] private MacroData _macro = default;

        private System.Action _onMacroChangeCallback;
        private System.Action OnMacroChangeCallback => _onMacroChangeCallback ?? ( _onMacroChangeCallback = () => OnMacroChange() );

        protected override void AdditionnalRegister( bool toggle )
        {
            base.AdditionnalRegister( toggle );
            _macro.RegisterUpdateCallback( OnMacroChangeCallback, toggle );
        }

        protected override void FillIcons( CampaignSheet instance, List<Sprite> icons )
        {
            using ( PoolableList<RegionSheet> regions = instance.PoolRegions() )
            {
                for ( int i = 0; i < regions.List.Count; i++ )
                {
                    RegionSheet region = regions.List[ i ];
                    // The region's position i is the key into the macro data, so the order
                    // PoolRegions returns decides which count each region reads. Example: counts 1
                    // and 0 for two regions give a completed icon, then an uncompleted one.
                    if ( _macro.GetCampaignRegionKillBoss( instance.UniqueId, i ) > 0 )
                    {
                        icons.Add( region.completedIcon );
                    }
                    else
                    {
                        icons.Add( region.uncompletedIcon );
                    }
                }
            }
        }

        private void OnMacroChange()
        {
            SetInstance( Current );
        }
    }
}
