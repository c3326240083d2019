/*
 * UI element showing two flags for a campaign sheet. One says whether it is the campaign of the
 * current run; the other says whether the full run lists it as completed. A null sheet clears both
 * flags.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    public class IsCompletedWayView : CampaignSheetUiElement
    {
        [SerializeField] private FullRunData _fullRun = default;
        [SerializeField] private CampaignRunData _run = default;
        [SerializeField] private BoolTarget _isCompleted = default;
        [SerializeField] private BoolTarget _isLastCompleted = default;

        protected override void SetUp(CampaignSheet instance)
        {
            if (instance.IsNull())
            {
                _isCompleted.SafeSetValue(false);
                _isLastCompleted.SafeSetValue(false);
                return;
            }

            // Set is last completed
            _isLastCompleted.SafeSetValue(_run.TryGetCampaign(out var lastCompleted) && lastCompleted == instance);

            // Set is run completed
            _isCompleted.SafeSetValue(_fullRun.TryGetCompletedIndex(instance.UniqueId, out _));
        }
    }
}
