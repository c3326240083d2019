using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// The units of a side during a mission (the player's party...): those it goes in with, and the units spawned,
    /// among which the assists (units lent for the mission).
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterParty", menuName = "ValleLia/TacticMap/CharacterParty")]
    public class CharacterParty : RentetorScriptableObject
    {
        private readonly List<CharacterInstance> _instances = new List<CharacterInstance>();
        private readonly List<CharacterInstance> _assists = new List<CharacterInstance>();
        private readonly List<CharacterMissionConfig> _party = new List<CharacterMissionConfig>();

        public List<CharacterInstance> AllInstances => _instances;

        /// <summary>The units the side goes into the mission with.</summary>
        public int Count => _party.Count;

        public CharacterMissionConfig this[int index] => _party[index];

        public void SetParty(List<CharacterMissionConfig> party)
        {
            _party.Clear();
            _party.AddRange(party);
        }

        public void AddAssist(CharacterInstance unit)
        {
            _instances.Add(unit);
            _assists.Add(unit);
        }

        public bool IsAssist(CharacterInstance unit) => _assists.Contains(unit);

        public void RemoveAssistsFromInstances()
        {
            _instances.RemoveAll(IsAssist);
            _assists.Clear();
        }

        public void ClearInstances()
        {
            _instances.Clear();
            _assists.Clear();
        }
    }
}
