using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Props;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the tactic map's enemy spawns (not in this project): the mission's enemies come in on the
    /// room's last row (the first boss sheet as the map's boss), Margaret's tent stands in the mission that has it, with the
    /// general its provider picks; a rebel tower stands on its unit's tile, and the tower's mission has a trampoline and a vehicle.
    /// </summary>
    public class SpawnEnemies : TransitionView
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private CharacterParty _enemyParty;
        [SerializeField] private CharacterInstanceFactory _factory;
        [SerializeField] private MissionSheet _tentMission;
        [SerializeField] private int _tentHP = 10;
        [SerializeField] private GeneralProvider _general;
        [SerializeField] private MissionSheet _towerMission;
        [SerializeField] private EnemySheet _towerUnit;
        [SerializeField] private int _towerHP = 10;

        private Dictionary<MissionSheet, List<EnemySheet>> _enemies;

        protected override IEnumerator GetRun()
        {
            TacticMapGraph map = _flow.TacticMap;
            var configs = new List<CharacterMissionConfig>();
            var sheets = new List<EnemySheet>(_enemies.TryGetValue(_mission.Object, out List<EnemySheet> enemies) ? enemies : new List<EnemySheet>());
            if (_mission.Object == _tentMission) sheets.Add(_general.GetGeneral());
            foreach (EnemySheet sheet in sheets)
                configs.Add(new CharacterMissionConfig { character = sheet, instanceData = { characterId = sheet.UniqueId, alive = true, hp = int.MaxValue } });
            _enemyParty.SetParty(configs);
            yield return _factory.RestoreEnemyParty(map);
            for (int i = 0; i < _enemyParty.AllInstances.Count; i++)
            {
                CharacterInstance enemy = _enemyParty.AllInstances[i];
                enemy.transform.position = map.GetNodeByCoordinates(new Vector3Int(i, 3, 0)).Position;
                if (enemy.Sheet is BossSheet && !map.HasBoss()) enemy.gameObject.AddComponent<BossInstance>();
                if (enemy.Sheet != _towerUnit) continue;
                GameObject tower = map.Spawn<Prop>("Tower", enemy.transform.position).gameObject;
                Wiring.Add<DestructibleProp>(tower).Set("_maxHP", _towerHP).Set("_currentHP", _towerHP);
                Wiring.Add<Tower>(tower).Set("_instance", enemy);
            }
            if (_mission.Object == _towerMission)
            {
                map.Spawn<Prop>("Trampoline", map.GetNodeByCoordinates(new Vector3Int(2, 1, 0)).Position).gameObject.AddComponent<Trampoline>();
                map.Spawn<VehicleInstance>("Alice", map.GetNodeByCoordinates(new Vector3Int(3, 1, 0)).Position);
            }
            if (_mission.Object == _tentMission)
            {
                GameObject tent = map.Spawn<Prop>("Tent", map.GetNodeByCoordinates(new Vector3Int(3, 2, 0)).Position).gameObject;
                Wiring.Add<DestructibleProp>(tent).Set("_maxHP", _tentHP).Set("_currentHP", _tentHP);
                tent.AddComponent<CommunicationsTent>();
            }
            yield return _flow.RestoreCharacters();
        }
    }
}
