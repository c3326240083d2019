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
    /// room's last row (the first boss sheet as the map's boss), Margaret's tent stands in the mission that has it; a mission
    /// may bring a general its provider picks, or a vehicle.
    /// </summary>
    public class SpawnEnemies : TransitionView
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private CharacterParty _enemyParty;
        [SerializeField] private CharacterInstanceFactory _factory;
        [SerializeField] private MissionSheet _tentMission;
        [SerializeField] private int _tentHP = 10;
        [SerializeField] private MissionSheet _generalMission;
        [SerializeField] private GeneralProvider _general;
        [SerializeField] private MissionSheet _vehicleMission;

        private Dictionary<MissionSheet, List<EnemySheet>> _enemies;

        protected override IEnumerator GetRun()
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
