using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Objectives;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    /// <summary>Runs a mission's turns: the map, the objectives, the units taking part (assists are units lent for the mission).</summary>
    [CreateAssetMenu(fileName = "TacticMapFlowManager", menuName = "ValleLia/TacticMap/TacticMapFlowManager")]
    public class TacticMapFlowManager : RentetorScriptableObject
    {
        [SerializeField] private TacticMapGraph _tacticMap;
        [SerializeField] private ObjectivesContext _objectives;
        [SerializeField] private int _turns;

        private readonly List<CharacterInstance> _agents = new List<CharacterInstance>();
        private readonly List<CharacterInstance> _assists = new List<CharacterInstance>();

        public TacticMapGraph TacticMap => _tacticMap;
        public ObjectivesContext Objectives => _objectives;
        public int Turns => _turns;

        public void FillAgents(List<CharacterInstance> agents) => agents.AddRange(_agents);

        public bool IsAssist(CharacterInstance unit) => _assists.Contains(unit);
    }
}
