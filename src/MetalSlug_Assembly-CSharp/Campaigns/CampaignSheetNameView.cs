/*
 * Shows the bound campaign's display name, or clears the text with null when no campaign is bound.
 */
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    internal class CampaignSheetNameView : CampaignSheetUiElement
    {
        [SerializeField] private RentetorText _name = default;

        protected override void SetUp( CampaignSheet instance )
        {
            if ( instance.IsNull() )
            {
                _name.SafeSetText( null );
                return;
            }

            _name.SetText( instance.DisplayName );
        }
    }
}
