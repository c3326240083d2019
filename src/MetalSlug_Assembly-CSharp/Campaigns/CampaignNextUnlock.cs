/*
 * Publishes to a bool target whether the macro data has a next campaign to unlock, and on button
 * press writes that campaign into a shared campaign-sheet reference. Listeners for macro updates
 * and the button are added in OnEnable and removed in OnDisable through the same cached delegates,
 * and the flag is recomputed on enable and on every macro change.
 */
using System;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignNextUnlock : MonoBehaviour
    {
        [SerializeField] private LButton            _button                    = default;
        [SerializeField] private CampaignSheetReference _reference              = default;
        [SerializeField] private MacroData          _macro                      = default;
        [SerializeField] private BoolTarget         _existNextUnlock            = default;
        
        
        private System.Action _onSelectCallback;
        private System.Action _onMacroChangeCallback;

        /// <summary>
        /// Each delegate is built once and reused, so registering and unregistering hand over the
        /// same instance.
        /// </summary>
        private Action OnSelectCallback => _onSelectCallback ?? ( _onSelectCallback = () => OnSelect() );
        private Action OnMacroChangeCallback => _onMacroChangeCallback ?? ( _onMacroChangeCallback = () => OnMacroChange() );

        private void OnEnable()
        {
            Register( true );
            // Refresh right away so the flag is correct before the first macro change arrives.
            OnUpdate();
        }

        void OnDisable()
        {
            Register( false );
        }

        private void Register( bool toggle )
        {
            _macro.RegisterUpdateCallback( OnMacroChangeCallback, toggle );
            _button.Listen( OnSelectCallback, toggle );
        }

        void OnUpdate()
        {
            bool any = _macro.TryGetNextUnlockCampaign( out CampaignSheet campaign );
            _existNextUnlock.SafeSetValue( any );
        }

        void OnSelect()
        {
            // Looks the campaign up again at press time instead of caching the result from
            // OnUpdate.
            _macro.TryGetNextUnlockCampaign( out CampaignSheet campaign );
            _reference.SafeSetObject( campaign );
        }

        void OnMacroChange()
        {
            OnUpdate();
        }
    }
}
