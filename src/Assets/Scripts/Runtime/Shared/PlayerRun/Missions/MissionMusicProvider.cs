/*
 * Picks the music for the selected mission and lists every music it could pick. TryGetEvent tries
 * each source in order: a per-mission override, then the _regions entry for the current region,
 * then _bossesMusic or _regionsMusic keyed by region. It falls back to _defaultMusic when none of
 * these gives an event. The region comes from _campaignData, and no region is tried without a
 * selected mission. FillAllEvents walks the same fields, so callers can gather all candidate
 * events ahead of use.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using Rentetor.Tools.Generic;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "MissionMusicProvider", menuName = "ValleLia/Missions/MissionMusicProvider")]
    public class MissionMusicProvider : AudioEventProvider
    {
        /// <summary>
        /// One region's music: several tracks for regular missions and a single track for its boss
        /// mission, looked up by region in _regions.
        /// </summary>
        [Serializable]
        private struct SMusic
        {
            public RegionSheet region;
            public List<AudioEvent> musics;
            public AudioEvent bossMusic;
        }

        [Serializable]
        private class RegionMusicPair : Pair<RegionSheet, AudioEvent>
        {
        }
        
        [Serializable]
        private class RegionMusicDictionary : SerializedDictionary<RegionSheet, AudioEvent, RegionMusicPair>
        {
        }
        
        [SerializeField]
        private List<SMusic> _regions;
        [SerializeField]
        private SerializedDictionary<MissionSheet, AudioEvent> _missionOverrides;
        [SerializeField]
        private CampaignRunData     _campaignData;
        [SerializeField]
        private MissionSheetReference _selectedMission;
        [SerializeField]
        private AudioEvent _defaultMusic;
        [SerializeField]
        private RegionMusicDictionary _regionsMusic;
        [SerializeField]
        private RegionMusicDictionary _bossesMusic;
        
        /// <summary>
        /// Returns true when audioEvent ends non-null. audioEvent starts as _defaultMusic, so each
        /// failed step below leaves the default in place, and false comes back only when the
        /// default is null too.
        /// </summary>
        public override bool TryGetEvent(out AudioEvent audioEvent)
        {
            audioEvent = _defaultMusic;
            MissionSheet mission = _selectedMission.SafeGetObject().Safe();

            // An override wins over every region rule, even when no region can be found for the
            // mission.
            if (mission.IsNotNull() && _missionOverrides.TryGetValue(mission, out AudioEvent missionMusic))
            {
                audioEvent = missionMusic;
                return true;
            }

            if (!TryGetCurrentRegion(mission, out RegionSheet region))
            {
                return audioEvent.IsNotNull();
            }
            
            if (TryGetMusic(mission, region, out AudioEvent music))
            {
                audioEvent = music;
                return true;
            }

            // mission is non-null here because TryGetCurrentRegion fails for a null mission. A hit
            // in the chosen dictionary replaces the default; a miss keeps it.
            if ((mission.IsBossMission ? _bossesMusic : _regionsMusic).TryGetValue(region, out missionMusic))
            {
                audioEvent = missionMusic;
            }
            
            return audioEvent.IsNotNull();
        }

        /// <summary>
        /// Appends to the caller's list without clearing it first. It covers the same fields
        /// TryGetEvent reads: the default, each region's boss and regular tracks, both region
        /// dictionaries and the mission overrides.
        /// </summary>
        public override void FillAllEvents(List<AudioEvent> audioEvents)
        {
            audioEvents.AddNotNullNoDuplicate(_defaultMusic);
            foreach (SMusic sMusic in _regions)
            {
                audioEvents.AddNotNullNoDuplicate(sMusic.bossMusic);
                audioEvents.AddRangeNotNullNoDuplicate(sMusic.musics);
            }
            foreach (AudioEvent regionMusic in _regionsMusic.Values)
            {
                audioEvents.AddNotNullNoDuplicate(regionMusic);
            }
            foreach (AudioEvent bossMusic in _bossesMusic.Values)
            {
                audioEvents.AddNotNullNoDuplicate(bossMusic);
            }
            foreach (AudioEvent missionMusic in _missionOverrides.Values)
            {
                audioEvents.AddNotNullNoDuplicate(missionMusic);
            }
        }

        private bool TryGetCurrentRegion(MissionSheet mission, out RegionSheet region)
        {
            region = null;
            if (mission.IsNull()) return false;
            // The region held by _campaignData is used first; the mission itself is consulted only
            // when that lookup fails.
            if (!_campaignData.TryGetCurrentRegion(out region) && !TryGetRegion(mission, out region)) return false;

            return true;
        }
        
        private bool TryGetRegion(MissionSheet mission, out RegionSheet region)
        {
            region = null;
            return false;
        }
        
        /// <summary>
        /// For a boss mission, a null bossMusic makes this fail even if musics has tracks, which
        /// lets the caller fall back to _bossesMusic. Otherwise one of musics is chosen through
        /// Random().
        /// </summary>
        private bool TryGetMusic(MissionSheet mission, RegionSheet region, out AudioEvent music)
        {
            music = null;
            if (TryGetMusic(region, out SMusic regionMusic))
            {
                if (mission.IsBossMission)
                {
                    music = regionMusic.bossMusic;
                }
                else
                {
                    music = regionMusic.musics.Random();
                }
            }
            
            return music.IsNotNull();
        }
        
        private bool TryGetMusic(RegionSheet region, out SMusic music)
        {
            foreach (SMusic sMusic in _regions)
            {
                // Regions are compared with ==, so when two entries name the same region the
                // earlier one wins. A miss returns a default struct whose fields are all null.
                if (sMusic.region == region)
                {
                    music = sMusic;
                    return true;
                }
            }

            music = default;
            return false;
        }
    }
}
