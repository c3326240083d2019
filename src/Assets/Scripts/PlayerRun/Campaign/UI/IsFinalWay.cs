/*
 * UI element that sets a bool target to whether the run structure counts the shown campaign as
 * final, and to false for a null sheet.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.ValueTarget;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    public class IsFinalWayView : CampaignSheetUiElement
    {
        [SerializeField] private FullRunStructure _structure = default;
        [SerializeField] private BoolTarget _isFinal = default;

        protected override void SetUp(CampaignSheet instance)
        {
            if (instance.IsNull())
            {
                _isFinal.SafeSetValue(false);
                return;
            }
            // In demo mode this is true only for the demo campaign.
            _isFinal.SafeSetValue(_structure.IsFinal(instance));
        }
    }
}
