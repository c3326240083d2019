/*
 * Picks the ambiance audio event for the campaign's current region. When no region is current, it
 * falls back to the last completed region. It can also report every configured event. Matching
 * walks the serialized list of region/event pairs, so the first pair whose region matches wins.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BiomeAmbianceProvider : AudioEventProvider
    {
        [SerializeField] private CampaignRunData _campaignData = null;
        [SerializeField] private List<SAmbiance> _regions = null;

        public override bool TryGetEvent(out AudioEvent audioEvent)
        {
            audioEvent = null;
            // With no region found, audioEvent is still null here, so the result is whatever
            // IsNotNull reports for null.
            if(!TryGetCurrentRegion(out RegionSheet currentRegion))
            {
                return audioEvent.IsNotNull();
            }

            if(TryGetAmbiance(currentRegion, out SAmbiance ambiance))
            {
                audioEvent = ambiance.ambiance;
                return true;
            }
            return audioEvent.IsNotNull();
        }

        public override void FillAllEvents(List<AudioEvent> audioEvents)
        {
            foreach (SAmbiance ambiance in _regions)
            {
                // Entries with a null event are skipped, and so are events already in the list, so
                // an ambiance shared by several regions appears once.
                audioEvents.AddNotNullNoDuplicate(ambiance.ambiance);
            }
        }

        private bool TryGetCurrentRegion(out RegionSheet region)
        {
            if (_campaignData.TryGetCurrentRegion(out region))
            {
                return true;
            }

            // The fallback chain is the index of the last completed region, then the campaign,
            // then the region at that index; if any step fails, the method returns false.
            return _campaignData.TryGetLastRegionComplete(out int regionIndex)
                && _campaignData.TryGetCampaign(out CampaignSheet campaign)
                && campaign.TryGetRegion(regionIndex, out region);
        }

        private bool TryGetAmbiance(RegionSheet region, out SAmbiance ambiance)
        {
            foreach (var currentAmbiance in _regions)
            {
                if (currentAmbiance.region == region)
                {
                    ambiance = currentAmbiance;
                    return true;
                }
            }
            ambiance = default;
            return false;
        }

        [System.Serializable]
        private struct SAmbiance
        {
            public RegionSheet region;
            public AudioEvent ambiance;
        }
    }
}
