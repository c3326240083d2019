/*
 * Rebuilds the list of available campaigns from the macro data when campaign selection begins,
 * then selects the last one. It finishes in a single step without yielding.
 */
using System.Collections;
using System.Collections.Generic;

using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.FSM;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    internal class CampaingSelectionInitTransition : TransitionView
    {
        [SerializeField] private MacroData _macro = default;
        [SerializeField] private CampaignSheetReference _selectedCampaign = default;
        [SerializeField] private CampaignSheetList _availableCampaigns = default;

        protected override IEnumerator GetRun()
        {
            var targetCampaigns = _availableCampaigns.GetValue;
            targetCampaigns.Clear();
            // The list taken from GetValue is cleared first, so the macro data fills an empty
            // list, which is then handed back through Set.
            _macro.FillAvailableCampaigns(targetCampaigns);
            _availableCampaigns.Set(targetCampaigns);
            // SafeSetObject is given the last entry of the list that was just filled.
            _selectedCampaign.SafeSetObject(targetCampaigns.Last());
            yield break;
        }
    }
}
