using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the tactic map's enemy spawns (not in this project): once the mission's first room is
    /// revealed, before the start's other post-processors (the bombings, the save), the mission's enemies come in on the
    /// room's last row (the first boss sheet as the map's boss); a mission may bring a general its provider picks, or a vehicle,
    /// or lend the party a unit (an assist).
    /// </summary>
    public class SpawnEnemies : FlowPostProcessor
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private CharacterParty _enemyParty;
        [SerializeField] private CharacterInstanceFactory _factory;
        [SerializeField] private MissionSheet _generalMission;
        [SerializeField] private GeneralProvider _general;
        [SerializeField] private MissionSheet _vehicleMission;
        [SerializeField] private MissionSheet _assistMission;
        [SerializeField] private CharacterSheet _assist;

        private Dictionary<MissionSheet, List<EnemySheet>> _enemies;

        protected override bool PostProcess(out IEnumerator postProcess)
        {
            postProcess = Spawn();
            return true;
        }

        private IEnumerator Spawn()
        {
            TacticMapGraph map = _flow.TacticMap;
            var configs = new List<CharacterMissionConfig>();
            var sheets = new List<EnemySheet>(_enemies.TryGetValue(_mission.Object, out List<EnemySheet> enemies) ? enemies : new List<EnemySheet>());
            if (_mission.Object == _generalMission) sheets.Add(_general.GetGeneral());
            foreach (EnemySheet sheet in sheets)
                configs.Add(new CharacterMissionConfig { character = sheet, instanceData = { characterId = sheet.UniqueId, alive = true, hp = int.MaxValue } });
            _enemyParty.SetParty(configs);
            yield return _factory.RestoreEnemyParty(map);
            for (int i = 0; i < _enemyParty.AllInstances.Count; i++)
            {
                CharacterInstance enemy = _enemyParty.AllInstances[i];
                enemy.transform.position = map.GetNodeByCoordinates(new Vector3Int(i, 3, 0)).Position;
                if (enemy.Sheet is BossSheet && !map.HasBoss()) enemy.gameObject.AddComponent<BossInstance>();
            }
            if (_mission.Object == _vehicleMission) map.Spawn<VehicleInstance>("Alice", map.GetNodeByCoordinates(new Vector3Int(3, 1, 0)).Position);
            if (_mission.Object == _assistMission)
            {
                // The mission lends a unit to the party from its start, on (3, 0).
                using var agent = PoolableWrapper<CharacterInstance>.Pool();
                yield return _factory.RestoreAssist(map, new CharacterInstanceData { characterId = _assist.UniqueId, alive = true, hp = int.MaxValue }, agent);
                agent.value.transform.position = map.GetNodeByCoordinates(new Vector3Int(3, 0, 0)).Position;
            }
            yield return _flow.RestoreCharacters();
        }
    }
}
