/*
 * Marks a campaign as unlocked and makes its button interactable only when the sheet is in the
 * _availables list; with no sheet, both are off. It also listens for macro updates alongside the
 * base registration and re-applies the current sheet on each one.
 */
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignSheetRegionInfoView : CampaignSheetUiElement
    {
        [SerializeField] private MacroData _macro           = default;
        [SerializeField] private CampaignSheetList _availables = default;
        [SerializeField] private BoolTarget _isUnlocked     = default;
        [SerializeField] private LButton    _button         = default;

        private System.Action _onMacroChangeCallback;
        private System.Action OnMacroChangeCallback => _onMacroChangeCallback ?? ( _onMacroChangeCallback = () => OnMacroChange() );

        protected override void AdditionnalRegister( bool toggle )
        {
            base.AdditionnalRegister( toggle );
            _macro.RegisterUpdateCallback( OnMacroChangeCallback, toggle );
        }

        protected override void SetUp( CampaignSheet instance )
        {
            if( instance != null )
            {
                // One membership result drives both the button and the flag, so they always match
                // after SetUp.
                bool available = _availables.Contains( instance );
                _button.SafeSetInteractable( available );
                _isUnlocked.SafeSetValue( available );
            }
            else
            {
                _isUnlocked.SafeSetValue( false );
                _button.SafeSetInteractable( false );
            }
        }

        private void OnMacroChange()
        {
            // Feeds Current back in so availability is checked again after the macro data changes.
            SetInstance( Current );
        }
    }
}
