using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// The units of a side during a mission (the player's party...), filled when the mission starts.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterParty", menuName = "ValleLia/TacticMap/CharacterParty")]
    public class CharacterParty : RentetorScriptableObject
    {
        private readonly List<CharacterInstance> _instances = new List<CharacterInstance>();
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
    }
}
