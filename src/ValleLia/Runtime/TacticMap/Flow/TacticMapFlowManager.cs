using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.ValleLia.TacticMap.Props;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Values;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    /// <summary>
    /// Runs a mission's turns: prepares the map of the selected mission (its first room, its objectives, the party
    /// spawned), restores a saved one, ends turns and the mission; the units taking part (assists are units lent for
    /// the mission); the last use of a prop, cleared at each turn's end. Its post-processors run at the mission's start,
    /// on a resume, at each turn's end, on a reveal and at its end.
    /// </summary>
    [CreateAssetMenu(fileName = "TacticMapFlowManager", menuName = "ValleLia/TacticMap/TacticMapFlowManager")]
    public class TacticMapFlowManager : RentetorScriptableObject
    {
        [SerializeField] private TacticMapGraph _tacticMap;
        [SerializeField] private ObjectivesContext _objectives;
        [SerializeField] private int _turns;
        [SerializeField] private TacticMapCamera _camera;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private MissionObjectiveReference _secondaryObjective;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private CharacterParty _enemyParty;
        [SerializeField] private CharacterInstanceFactory _characterFactory;
        [SerializeField] private InteractibleContextReference _interaction;
        [SerializeField] private Narration.CharacterNarrationFactory _narration;
        [Header("Enemies' spawn")]
        [SerializeField] private RandomThreadAsset _random;
        [SerializeField] private IntValue _campaignCompletionCount;
        [SerializeField] private IntValue _regionsWonInRunCount;
        [SerializeField] private RoomProfileDifficultyTable _difficultyTable;
        [Header("Post processes")]
        [SerializeField] private List<FlowPostProcessor> _startPostProcessors = new List<FlowPostProcessor>();
        [SerializeField] private List<FlowPostProcessor> _resumePostProcessors = new List<FlowPostProcessor>();
        [SerializeField] private List<FlowPostProcessor> _turnEndPostProcessors = new List<FlowPostProcessor>();
        [SerializeField] private List<FlowPostProcessor> _revealPostProcessors = new List<FlowPostProcessor>();
        [SerializeField] private List<FlowPostProcessor> _endPostProcessors = new List<FlowPostProcessor>();

        private readonly List<CharacterInstance> _agents = new List<CharacterInstance>();
        private readonly List<CharacterInstance> _assists = new List<CharacterInstance>();
        private int _revealBlocks;

        public TacticMapGraph TacticMap => _tacticMap;
        public ObjectivesContext Objectives => _objectives;
        public int Turns => _turns;
        public TacticMapCamera Camera => _camera;

        /// <summary>While above 0, a reveal runs no post-processor (a restore reveals what was already revealed).</summary>
        internal int RevealBlocks
        {
            get => _revealBlocks;
            set => _revealBlocks = value;
        }

        public void FillAgents(List<CharacterInstance> agents) => agents.AddRange(_agents);

        public bool IsAssist(CharacterInstance unit) => _assists.Contains(unit);

        /// <summary>
        /// Sets the selected mission up on <paramref name="tilemap"/>: the enemies' spawn (seed, room profile), turn 1, its
        /// objectives, its first room, the party; then the start post-processors.
        /// </summary>
        public IEnumerator Prepare(TilemapGraph tilemap)
        {
            MissionSheet mission = _mission.Object;
            _tacticMap.SetUp(mission, tilemap);
            ClearInteraction();
            _tacticMap.SetUpSpawnParameters(_random.GetRandomSeed(), _campaignCompletionCount.SafeGetValue(), _regionsWonInRunCount.SafeGetValue(), _difficultyTable);
            _turns = 1;
            _objectives.SetUp(mission, _secondaryObjective.SafeGetObject());
            string roomId = mission.GetFirstRoomId(out string poolId);
            yield return RevealRoom(new MissionPathEntry { roomId = roomId, poolId = poolId, turnOfReveal = _turns }, true);
            _mission.PickRoom(roomId);
            yield return _characterFactory.SpawnPlayerParty(_playerParty.Count, EDirection.Right, flow: _tacticMap);
            yield return ForceSetParty(_startPostProcessors);
        }

        /// <summary>Sets the selected mission's objectives up again and builds the saved path's rooms (no prisoner spawns: they are restored apart).</summary>
        public IEnumerator RestoreGraph(TilemapGraph graph, List<MissionPathEntry> path)
        {
            _tacticMap.SetUp(_mission.Object, graph);
            ClearInteraction();
            _objectives.SetUp(_mission.Object, _secondaryObjective.SafeGetObject());
            foreach (MissionPathEntry entry in path)
            {
                yield return RevealRoom(entry, false);
            }
        }

        public void RestoreTurns(int turns) => _turns = turns;

        /// <summary>Places the restored units on their nodes.</summary>
        public IEnumerator RestoreCharacters()
        {
            SetAgents();
            yield break;
        }

        public IEnumerator RemovePlayerCharacter(CharacterInstance unit)
        {
            _agents.Remove(unit);
            _assists.Remove(unit);
            _playerParty.AllInstances.Remove(unit);
            Destroy(unit.gameObject);
            yield break;
        }

        /// <summary>The parties' units become the mission's units; then the resume post-processors.</summary>
        public IEnumerator ForceSetParty() => ForceSetParty(_resumePostProcessors);

        public IEnumerator RevealAll(bool dropTilemaps)
        {
            if (dropTilemaps) _tacticMap.ForceRefreshTilemaps();
            if (_revealBlocks <= 0) yield return RunPostProcessors(_revealPostProcessors);
        }

        /// <summary>Ends the turn: the units get their points back, the turn count goes up, then the turn-end post-processors.</summary>
        public IEnumerator EndTurn()
        {
            foreach (CharacterInstance unit in _agents) unit.ResetPoints();
            _turns++;
            yield return RunPostProcessors(_turnEndPostProcessors);
            ClearInteraction();
        }

        /// <summary>No unit has used a prop of the map yet (in this mission, or since the turn's end).</summary>
        private void ClearInteraction() => _interaction.SetObject(new InteractibleContext(_tacticMap, null, null));

        /// <summary>
        /// The mission ends: won, its main objective is completed, its secondary one too if its computer decided it done from
        /// what the mission recorded, and each of the player's units standing gains the mission's XP; lost, its objectives
        /// fail. Then the end post-processors.
        /// </summary>
        public IEnumerator EndMission(bool victory)
        {
            _objectives.Evaluate();
            EObjectiveStatus secondary = victory && _objectives.SecondaryStatus == EObjectiveStatus.Completed ? EObjectiveStatus.Completed : EObjectiveStatus.Failed;
            _objectives.SetStatuses(victory ? EObjectiveStatus.Completed : EObjectiveStatus.Failed, secondary);
            if (victory)
            {
                foreach (CharacterInstance unit in _playerParty.AllInstances)
                {
                    if (unit.Alive) unit.AddXp(_mission.Object.Xp);
                }
            }
            yield return RunPostProcessors(_endPostProcessors);
        }

        /// <summary>Empties the map and the parties (their units destroyed with <paramref name="destroyUnits"/>), and their speech bubble.</summary>
        public void ClearAll(bool destroyUnits)
        {
            _narration.Clear();
            foreach (CharacterParty party in new[] { _playerParty, _enemyParty })
            {
                if (destroyUnits) party.AllInstances.ForEach(u => Destroy(u.gameObject));
                party.ClearInstances();
            }
            _agents.Clear();
            _assists.Clear();
            _tacticMap.Clear();
        }

        private IEnumerator RevealRoom(MissionPathEntry entry, bool spawnPrisoners)
        {
            var handle = Addressables.InstantiateAsync(entry.roomId, _tacticMap.transform);
            Room room = handle.WaitForCompletion().GetComponent<Room>();
            _tacticMap.RevealRoom(entry, room, spawnPrisoners);
            yield return room.RefreshTilemaps();
        }

        private IEnumerator ForceSetParty(List<FlowPostProcessor> postProcessors)
        {
            SetAgents();
            yield return RunPostProcessors(postProcessors);
        }

        private void SetAgents()
        {
            _agents.Clear();
            _assists.Clear();
            _agents.AddRange(_playerParty.AllInstances);
            _agents.AddRange(_enemyParty.AllInstances);
            _assists.AddRange(_playerParty.AllInstances.FindAll(_playerParty.IsAssist));
            foreach (CharacterInstance unit in _agents) unit.CurrentNode = _tacticMap.GetNode(unit);
        }

        private static IEnumerator RunPostProcessors(List<FlowPostProcessor> postProcessors)
        {
            foreach (FlowPostProcessor postProcessor in postProcessors)
            {
                if (postProcessor != null && postProcessor.GetPostProcess(out IEnumerator routine) && routine != null) yield return routine;
            }
        }
    }
}
