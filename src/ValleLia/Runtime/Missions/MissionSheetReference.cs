using System.Collections.Generic;
using Rentetor.Tools.References;
using Rentetor.ValleLia.LevelBuilding;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>The selected mission, the biome it is played in and the rooms its pools gave so far.</summary>
    [CreateAssetMenu(fileName = "MissionSheetReference", menuName = "ValleLia/Missions/MissionSheetReference")]
    public class MissionSheetReference : Reference<MissionSheet>
    {
        private readonly List<string> _poolsPicks = new List<string>();

        public EBiome Biome { get; set; }

        public void PickRoom(string roomId) => _poolsPicks.Add(roomId);

        public void ResetPoolsPicks() => _poolsPicks.Clear();
    }
}
