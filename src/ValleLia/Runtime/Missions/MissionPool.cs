/*
 * A set of missions that can be tested for membership by reference, or appended to a caller's
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A set of missions.</summary>
    [CreateAssetMenu(fileName = "MissionPool", menuName = "ValleLia/Missions/MissionPool")]
    public class MissionPool : RentetorScriptableObject
    {
        [SerializeField] private List<MissionSheet> _missions = new List<MissionSheet>();

        public bool Contains(MissionSheet mission) => _missions.Contains(mission);

        /// <summary>
        /// The missions are appended to the given list, which is not cleared first.
        /// </summary>
        public void FillMissions(List<MissionSheet> missions) => missions.AddRangeNotNullNoDuplicate(_missions);
    }
}
