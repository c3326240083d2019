/*
 * Spawns a mission's units and restores saved ones. Every unit goes through Spawn, which
 * instantiates the addressable prefab keyed by its sheet's id under the map, blocks until it
 * exists, adds a CharacterInstance and initialises it with weapons built from its config. Callers
 * add each unit to its party's AllInstances after Spawn returns, and Spawn reads that list to
 * number the unit. The coroutines do all their work on their first step, without waiting a frame.
 * Handles pile up in _instances until ReleaseAddressables frees them all.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// Spawns the units of a mission on the map from their sides' mission configurations (the character's addressable
    /// prefab, its weapons; a saved unit comes back with its HP and XP), and restores the assists and enemies of a save.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterInstanceFactory", menuName = "ValleLia/TacticMap/CharacterInstanceFactory")]
    public class CharacterInstanceFactory : RentetorScriptableObject
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private CharacterParty _enemyParty;
        [SerializeField] private Characteristic _health;
        [Tooltip("Every character that may come as an assist")]
        [SerializeField] private CharacterList _characters;
        [SerializeField] private EnemySheetsTable _enemies;

        /// <summary>
        /// Every prefab instance spawned, kept so ReleaseAddressables can free them together.
        /// </summary>
        private readonly List<AsyncOperationHandle<GameObject>> _instances = new List<AsyncOperationHandle<GameObject>>();

        /// <summary>Spawns the first <paramref name="count"/> units of the player's party on the first room's start nodes, facing <paramref name="direction"/> (the other way with <paramref name="flip"/>).</summary>
        public IEnumerator SpawnPlayerParty(int count, EDirection direction = EDirection.Right, bool flip = false, TacticMapGraph flow = null)
        {
            // A graph passed in takes precedence over the flow manager's map.
            TacticMapGraph map = flow != null ? flow : _flow.TacticMap;
            // The count is capped by the party size: asking for 5 with 3 configured spawns 3.
            for (int i = 0, length = Mathf.Min(count, _playerParty.Count); i < length; i++)
            {
                CharacterMissionConfig config = _playerParty[i];
                CharacterInstance unit = Spawn(map, config.character, false, config, Saved(config.instanceData));
                // When the map has no start node for this index, the unit stands at the origin.
                unit.transform.position = map.GetStartNode(i)?.Position ?? Vector3.zero;
                // The x scale is -1 when the unit faces Left without flip, or Right with flip.
                // Both other cases give 1.
                unit.transform.localScale = new Vector3((direction == EDirection.Left) != flip ? -1f : 1f, 1f, 1f);
                // Adding the unit only after Spawn returns means a second unit of the same sheet
                // is numbered 1.
                _playerParty.AllInstances.Add(unit);
            }
            yield break;
        }

        public IEnumerator RestoreAssist(TacticMapGraph map, CharacterInstanceData data, PoolableWrapper<CharacterInstance> agent)
        {
            // With an unknown character id, nothing spawns and agent.value is left untouched.
            if (!_characters.TryGetSheet(data.characterId, out CharacterSheet sheet)) yield break;
            agent.value = Spawn(map, sheet, false, null, data);
            _playerParty.AddAssist(agent.value);
        }

        public IEnumerator RestoreEnemyParty(TacticMapGraph map)
        {
            using (_enemies.PoolSheets(out List<EnemySheet> sheets))
            {
                for (int i = 0; i < _enemyParty.Count; i++)
                {
                    CharacterMissionConfig config = _enemyParty[i];
                    // A config whose saved character id matches no enemy sheet is skipped.
                    EnemySheet sheet = sheets.Find(s => s.UniqueId == config.instanceData.characterId);
                    if (sheet != null) _enemyParty.AllInstances.Add(Spawn(map, sheet, true, config, config.instanceData));
                }
            }
            yield break;
        }

        /// <summary>Gives the units' prefabs back.</summary>
        public void ReleaseAddressables()
        {
            _instances.ForEach(h => Addressables.ReleaseInstance(h));
            _instances.Clear();
        }

        /// <summary>
        /// An empty or null character id marks a config with no save, so the unit starts at full
        /// HP.
        /// </summary>
        private static CharacterInstanceData? Saved(CharacterInstanceData data) => string.IsNullOrEmpty(data.characterId) ? null : data;

        private CharacterInstance Spawn(TacticMapGraph map, CharacterSheet sheet, bool enemy, CharacterMissionConfig config, CharacterInstanceData? saved)
        {
            var handle = Addressables.InstantiateAsync(sheet.UniqueId, map.transform);
            _instances.Add(handle);
            var weapons = new List<WeaponInstance>();
            // A unit without a config, such as an assist, gets no weapons.
            foreach (WeaponMissionConfig weapon in config?.weapons ?? new List<WeaponMissionConfig>())
            {
                weapons.Add(new WeaponInstance(weapon.sheet, weapon.slot, weapon.ammo, weapon.mods, false));
            }
            CharacterInstance unit = handle.WaitForCompletion().AddComponent<CharacterInstance>();
            // The number is the count of units with the same sheet already in that side's
            // AllInstances.
            unit.Init(sheet, _health, enemy, weapons, saved, (enemy ? _enemyParty : _playerParty).AllInstances.FindAll(u => u.Sheet == sheet).Count);
            return unit;
        }
    }
}
