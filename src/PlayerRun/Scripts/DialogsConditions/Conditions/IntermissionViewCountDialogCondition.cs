/*
 * Passes when the macro data's intermission view count matches _viewCount exactly. The count is
 * looked up for the current campaign's id and the region index of the strategic map's latest node.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "IntermissionViewCountDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/IntermissionViewCountDialogCondition")]
    internal class IntermissionViewCountDialogCondition : DialogCondition
    {
        [SerializeField]
        private MacroData _macroData = null;
        [SerializeField]
        private CampaignRunData _campaign = null;
        [SerializeField]
        private StrategicMapContext _context = null;
        /// <summary>
        /// The attribute lets values serialized under _dialogIndex load into this field.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("_dialogIndex")]
        private int _viewCount = 0;

        protected override bool Compute()
        {
            // Without a current campaign there is no id to look the count up by.
            if (!_campaign.TryGetCampaign(out var campaign))
                return false;

            int latestIndex = _context.LatestNodeRegionIndex;
            if (latestIndex < 0)
                return false;
            // Because this is an equality test, each asset matches a single view count rather than
            // a threshold.
            return _macroData.GetDialogIntermissionViewCount(campaign.UniqueId, latestIndex) == _viewCount;
        }
    }
}
