/*
 * Shows the 1-based position of the bound campaign in the _entries list, leaving the text
 * unchanged when that list is null or empty.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using Values;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignSheetIndexView : CampaignSheetUiElement
    {
        [SerializeField] private RentetorText                           _text    = default;
        [SerializeField] private CampaignSheetList                    _entries = default;
        [SerializeField] private IntTarget                            _target  = default;


        protected override void SetUp( CampaignSheet instance )
        {
            List<CampaignSheet> entries = _entries.SafeGetValue();

            if ( entries.IsNullOrEmpty() ) return;

            int index = entries.IndexOf( instance );
            // The first entry shows 1; a sheet not found in the list gets IndexOf -1 and so shows
            // 0.
            _text.SetText( ( index + 1 ).ToCulture() );
        }
    }
}
