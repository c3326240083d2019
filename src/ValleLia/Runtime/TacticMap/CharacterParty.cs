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

        public List<CharacterInstance> AllInstances => _instances;
    }
}
