using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the tactic map's enemy spawns (not in this project): once the mission's first room is
    /// revealed, before the start's other post-processors (the bombings, the save), the mission's enemies come in on the
    /// room's last row (a boss sheet as the map's boss).
    /// </summary>
    public class SpawnEnemies : FlowPostProcessor
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private CharacterParty _enemyParty;
        [SerializeField] private CharacterInstanceFactory _factory;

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
            foreach (EnemySheet sheet in _enemies.TryGetValue(_mission.Object, out List<EnemySheet> sheets) ? sheets : new List<EnemySheet>())
                configs.Add(new CharacterMissionConfig { character = sheet, instanceData = { characterId = sheet.UniqueId, alive = true, hp = int.MaxValue } });
            _enemyParty.SetParty(configs);
            yield return _factory.RestoreEnemyParty(map);
            for (int i = 0; i < _enemyParty.AllInstances.Count; i++)
            {
                CharacterInstance enemy = _enemyParty.AllInstances[i];
                enemy.transform.position = map.GetNodeByCoordinates(new Vector3Int(i, 3, 0)).Position;
                if (enemy.Sheet is BossSheet) enemy.gameObject.AddComponent<BossInstance>();
            }
            yield return _flow.RestoreCharacters();
        }
    }
}
