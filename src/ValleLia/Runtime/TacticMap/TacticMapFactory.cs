using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.SpecialActions;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// Loads what the missions about to be played need (their rooms' prefabs) and puts a saved mission's entities back on
    /// the map: props, vehicles, prisoners, mines, the boss.
    /// </summary>
    [CreateAssetMenu(fileName = "TacticMapFactory", menuName = "ValleLia/TacticMap/TacticMapFactory")]
    public class TacticMapFactory : RentetorScriptableObject
    {
        [SerializeField] private List<PrisonerSheet> _prisoners = new List<PrisonerSheet>();

        private readonly Dictionary<string, AsyncOperationHandle<GameObject>> _dependencies = new Dictionary<string, AsyncOperationHandle<GameObject>>();

        public IEnumerator LoadDependencies(MissionSheet mission)
        {
            string roomId = mission.Safe()?.GetFirstRoomId(out _);
            if (string.IsNullOrEmpty(roomId) || _dependencies.ContainsKey(roomId)) yield break;
            var handle = Addressables.LoadAssetAsync<GameObject>(roomId);
            _dependencies.Add(roomId, handle);
            yield return handle;
        }

        public void ReleaseDependencies()
        {
            foreach (AsyncOperationHandle<GameObject> handle in _dependencies.Values) Addressables.Release(handle);
            _dependencies.Clear();
        }

        /// <summary>Places a prop no restored room brought back.</summary>
        public void RestorePropFallbacks(TacticMapGraph map, PropData data)
        {
            if (!Find(map, data.id, out Prop _)) map.Spawn<Prop>(data.id, data.position);
        }

        /// <summary>Puts the prop back where it stood; a destructible one takes again the damage it had taken.</summary>
        public IEnumerator RestoreProp(TacticMapGraph map, PropData data)
        {
            if (!Find(map, data.id, out Prop prop)) yield break;
            prop.transform.position = data.position;
            Props.DestructibleProp destructible = prop.GetComponent<Props.DestructibleProp>();
            if (destructible != null) destructible.TakeDamage(destructible.CurrentHP - data.hp);
        }

        public IEnumerator RestoreVehicle(TacticMapGraph map, VehicleInstanceData data)
        {
            map.Spawn<VehicleInstance>(data.id, data.position);
            yield break;
        }

        public IEnumerator RestoreDelayedVehicle(TacticMapGraph map, DelayedVehicleData data)
        {
            map.AddDelayedVehicle(new DelayedVehicleInvocation { vehicleId = data.vehicleId, turnsLeft = data.turnsLeft });
            yield break;
        }

        public IEnumerator RestorePrisoner(TacticMapGraph map, PrisonerData data)
        {
            map.SpawnPrisoner(_prisoners.Find(p => p != null && p.name == data.sheetId), data.id, data.position, data.rescued);
            yield break;
        }

        public IEnumerator RestoreMiner(TacticMapGraph map, MinerData data)
        {
            map.Spawn<MinerInstance>(data.id, data.position);
            yield break;
        }

        /// <summary>The boss's unit, restored with the enemies as the phase it fought as, is the map's boss again.</summary>
        public IEnumerator RespawnBoss(TacticMapGraph map, BossData data)
        {
            if (Find(map, data.id, out CharacterInstance unit)) unit.gameObject.AddComponent<BossInstance>();
            yield break;
        }

        /// <summary>Puts the boss back where it stood once the map is revealed.</summary>
        public IEnumerator RestoreBoss(TacticMapGraph map, BossData data)
        {
            if (Find(map, data.id, out BossInstance boss)) boss.transform.position = data.position;
            yield break;
        }

        private static bool Find<T>(TacticMapGraph map, string id, out T entity) where T : Component
        {
            entity = null;
            foreach (T candidate in map.GetComponentsInChildren<T>())
            {
                if (candidate.name == id) entity = candidate;
            }
            return entity != null;
        }
    }
}
