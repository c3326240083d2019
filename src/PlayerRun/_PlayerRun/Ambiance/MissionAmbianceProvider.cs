/*
 * Picks the ambiance audio event for the selected mission by scanning a per-mission list, and
 * defers to the biome provider when no entry names that mission. It also fills a list with every
 * ambiance it could return: its own entries first, then whatever the biome provider adds.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class MissionAmbianceProvider : AudioEventProvider
    {
        [SerializeField] private BiomeAmbianceProvider _biome;
        [SerializeField] private MissionSheetReference _selectedMission;
        [SerializeField] private List<SAmbiance> _missions;

        public override bool TryGetEvent(out AudioEvent audioEvent)
        {
            audioEvent = null;
            
            var mission = _selectedMission.SafeGetObject();

            foreach (var amb in _missions)
            {
                // The first matching entry decides: a match whose ambiance is null returns false
                // without trying the biome provider.
                if (amb.mission == mission)
                {
                    audioEvent = amb.ambiance;
                    return audioEvent.IsNotNull();
                }
            }
            
            return _biome.TryGetEvent(out audioEvent);
        }

        public override void FillAllEvents(List<AudioEvent> audioEvents)
        {
            foreach (var amb in _missions)
            {
                audioEvents.AddNotNullNoDuplicate(amb.ambiance);
            }
            
            _biome.FillAllEvents(audioEvents);
        }

        [System.Serializable]
        private struct SAmbiance
        {
            public MissionSheet mission;
            public AudioEvent ambiance;
        }
    }
}
