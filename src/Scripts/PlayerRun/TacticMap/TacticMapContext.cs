/*
 * Takes a snapshot of an ongoing tactic map mission and hands its parts back one at a time when
 * the mission is restored. Save collects state from the flow manager, the tactic map, the trackers
 * and the asset references into a private Data object. SaveAgents sorts the characters into
 * enemies, players, assists and a single Alice entry. Serialize and Deserialize convert that
 * object to and from JSON with Unity's JsonUtility. Every per-mission accessor checks
 * HasOnGoingMission first, and returns default, null, false or -1 when no mission id is stored.
 * Clear resets the ability and unit trackers and starts a new empty Data.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.SpecialActions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Damage;
using Rentetor.ValleLia.TacticMap.EnemyReinforcements;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.TacticMap.MissionGeneration;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "TacticMapContext", menuName = "MetalSlug/PlayerRun/TacticMap/TacticMapContext")]
    public class TacticMapContext : RentetorScriptableObject, ISaveable
    {
        [SerializeField] private MissionSheetReference _mission = default;
        [SerializeField] private MissionRewardReference _mainReward = default;
        [SerializeField] private MissionRewardReference _secondaryReward = default;
        [SerializeField] private MissionObjectiveReference _secondaryObjective = default;
        [SerializeField] private List<AliceInvocation> _aliceInvocations = default;
        [SerializeField] private TacticMapFlowManager _flow = default;
        [SerializeField] private DelayedHitsListValue _delayedHits = default;
        [SerializeField] private CanReviveComputer _canRevive = default;
        [SerializeField] private AbilityUsesCount _abilityUsesCount = default;
        [SerializeField] private UnitsTrackedData _unitsData = default;
        [SerializeField] private ProvocationPostProcessor _provocation = default;
        [SerializeField] private AbstractBossTable _bossTable = default;
        [SerializeField] private EnemyReinforcementsContextReference _enemyReinforcements = default;

        /// <summary>
        /// NonSerialized keeps the snapshot out of the asset itself. It stays null until Save,
        /// Clear or Deserialize sets it, and the read accessors below use that null to mean nothing
        /// is loaded.
        /// </summary>
        [NonSerialized] private Data _data = default;

        
        /// <summary>
        /// Creates Data on first use, so Save and Serialize work before any load. The read
        /// accessors use _data directly, which lets them tell the unloaded state apart from a
        /// loaded one.
        /// </summary>
        private Data SaveData => _data ??= new Data();
        public string MissionId => _data?.onGoingMissionId;
        /// <summary>
        /// When no data is loaded, the seed falls back to the current clock ticks cut down to an
        /// int. Two calls can therefore return different seeds.
        /// </summary>
        public int EnemiesSpawnSeed => _data != null ? _data.enemiesSpawnSeed : (int) DateTime.Now.Ticks;
        public int CampaignsCompletionCount => _data != null ? _data.campaignCompletionCount : 0;
        public int RegionsWonInRunCount => _data != null ? _data.regionsWonInRunCount : 0;
        /// <summary>
        /// The stored mission id gates every per-mission accessor below. A loaded Data whose id is
        /// null or empty counts as having no mission.
        /// </summary>
        public bool HasOnGoingMission => _data != null && !_data.onGoingMissionId.IsNullOrEmpty();

        internal RoomsData Rooms => HasOnGoingMission ? _data.rooms : default;
        /// <summary>
        /// A count of -1 means there is no ongoing mission, which keeps that case apart from a
        /// mission that saved an empty list.
        /// </summary>
        public int PlayersCount => HasOnGoingMission ? _data.players.SafeCount() : -1;
        public int AssistsCount => HasOnGoingMission ? _data.assists.SafeCount() : -1;
        public int EnemiesCount => HasOnGoingMission ? _data.enemies.SafeCount() : -1;
        public int PropsCount => HasOnGoingMission ? _data.props.SafeCount() : -1;
        public int VehiclesCount => HasOnGoingMission ? _data.vehicles.SafeCount() : -1;
        public int DelayedVehiclesCount => HasOnGoingMission ? _data.delayedVehicles.SafeCount() : -1;
        public int PrisonersCount => HasOnGoingMission ? _data.prisoners.SafeCount() : -1;
        /// <summary>
        /// Unlike the counts above, this falls back to 0 rather than -1 when there is no mission.
        /// </summary>
        public int RoomsWithoutPowSpawn => HasOnGoingMission ? _data.roomsWithoutPowSpawn : default;

        public int MinersCount => HasOnGoingMission ? _data.miners.SafeCount() : -1;
        public int DelayedHitsCount => HasOnGoingMission ? _data.delayedHits.SafeCount() : -1;

        public EObjectiveStatus SecondaryObjective => HasOnGoingMission ? _data.flow.secondaryObjective : default;
        public int Turns => HasOnGoingMission ? _data.flow.turns : -1;
        public AbilityUsesCountData AbilityUsesData => HasOnGoingMission ? _data.abilityUses : default;
        public ExtraUnitsData ExtraUnitsData => HasOnGoingMission ? _data.extraUnitsData : default;
        public ProvocationData ProvocationData => HasOnGoingMission ? _data.provocationData : default;
        public EnemyReinforcementsData EnemyReinforcementsData => HasOnGoingMission ? _data.enemyReinforcements : default;

        internal void Save()
        {
            // Reading SaveData here makes sure _data exists before the private Save helpers below
            // run, because they write through _data directly and would fail on a fresh context
            // otherwise.
            Data data = SaveData;
            data.onGoingMissionId = _mission.Object.UniqueId;
            data.enemiesSpawnSeed = _flow.TacticMap.RoomSeeds.seed;
            data.campaignCompletionCount = _flow.TacticMap.CampaignCompletionCount;
            data.regionsWonInRunCount = _flow.TacticMap.RegionsWonInRunCount;
            data.abilityUses = _abilityUsesCount.Save();
            data.extraUnitsData = _unitsData.Save();
            data.enemyReinforcements = _enemyReinforcements.Object.Save();
            data.provocationData = _provocation.Save();
            data.rewards = new SMissionRewardsData(_mainReward.SafeGetObject(), _secondaryReward.SafeGetObject());
            // Stores the objective asset's name, or an empty string when no secondary objective is
            // set. SecondaryObjectiveId later returns this string as it was stored.
            data.secondaryObjective = _secondaryObjective.SafeGetObject().IsNotNull() ? _secondaryObjective.SafeGetObject().name : string.Empty;
            // The secondary objective's status in the flow is stored here, separately from its
            // name above.
            data.flow = new FlowData
            {
                secondaryObjective = _flow.Objectives.SecondaryStatus,
                turns = _flow.Turns
            };

            // The pooled lists are borrowed only while the snapshot is taken and are returned when
            // the using blocks end. Each Save helper copies their entries into new lists, so Data
            // never holds on to a pooled list.
            using (PoolableList<CharacterInstance> agents = PoolableList<CharacterInstance>.Pool())
            using (PoolableList<VehicleInstance> vehicles = PoolableList<VehicleInstance>.Pool())
            using (PoolableList<DelayedVehicleInvocation> delayedVehicles = PoolableList<DelayedVehicleInvocation>.Pool())
            using (PoolableList<Prop> props = PoolableList<Prop>.Pool())
            using (PoolableList<PrisonerInstance> prisoners = PoolableList<PrisonerInstance>.Pool())
            using (PoolableList<MinerInstance> miners = PoolableList<MinerInstance>.Pool())
            {
                // Fill loads the pooled lists and returns the boss, which may be null, and the
                // revealed rooms. FillAgents then supplies every character, and SaveAgents sorts
                // them.
                _flow.TacticMap.Fill(vehicles.List, delayedVehicles.List, prisoners.List, miners.List, props.List, out BossInstance boss, out RevealedRoomsContext rooms);
                _flow.FillAgents(agents.List);
                // RoomsData copies each revealed room into a serializable RoomEntry, keeping the
                // order of the rooms.
                data.rooms = new RoomsData(rooms);
                SaveAgents(agents.List);
                SaveBoss(boss);
                SaveVehicles(vehicles.List);
                SaveDelayedVehicles(delayedVehicles.List);
                data.roomsWithoutPowSpawn = _flow.TacticMap.RoomsWithoutPowSpawn;
                SavePrisoners(prisoners.List);
                SaveMiners(miners.List);
                // Delayed hits come from the DelayedHitsListValue asset rather than from the
                // tactic map Fill.
                SaveDelayedHits(_delayedHits.Hits);
                SaveProps(props.List);
            }
        }
        
        internal SMissionRewardsData GetRewardsData()
        {
            return HasOnGoingMission ? _data.rewards : default;
        }

        internal string SecondaryObjectiveId()
        {
            return HasOnGoingMission ? _data.secondaryObjective : null;
        }

        /// <summary>
        /// The index is a position in the players list written by SaveAgents. That list keeps
        /// FillAgents order and contains only characters that are not enemies, not Alice and not
        /// assists.
        /// </summary>
        internal CharacterInstanceData GetPlayerCharacterInstanceData(int index)
        {
            return HasOnGoingMission ? _data.players.SafeGetWithDefault(index).data : default;
        }

        internal CharacterInstanceData GetAssistData(int index)
        {
            return HasOnGoingMission ? _data.assists.SafeGetWithDefault(index).data : default;
        }

        internal EnemyUnitData GetEnemyData(int index)
        {
            return HasOnGoingMission ? _data.enemies.SafeGetWithDefault(index) : default;
        }

        /// <summary>
        /// Returns false only when there is no mission. With a mission it returns true for any
        /// index, so callers should keep the index below PropsCount.
        /// </summary>
        internal bool TryGetPropData(int index, out PropData entry)
        {
            if (!HasOnGoingMission)
            {
                entry = default;
                return false;
            }

            entry = _data.props.SafeGetWithDefault(index);
            return true;
        }

        internal VehicleData GetVehicleData(int index)
        {
            return HasOnGoingMission ? _data.vehicles.SafeGetWithDefault(index) : default;
        }

        internal DelayedVehicleData GetDelayedVehicleData(int index)
        {
            return HasOnGoingMission ? _data.delayedVehicles.SafeGetWithDefault(index) : default;
        }
        
        internal PrisonerData GetPrisonerData(int index)
        {
            return HasOnGoingMission ? _data.prisoners.SafeGetWithDefault(index) : default;
        }

        internal MinerData GetMinerData(int index)
        {
            return HasOnGoingMission ? _data.miners.SafeGetWithDefault(index) : default;
        }

        internal bool TryGetDelayedHitData(int index, out DelayedHitData entry)
        {
            if (!HasOnGoingMission)
            {
                entry = default;
                return false;
            }

            entry = _data.delayedHits.SafeGetWithDefault(index);
            return true;
        }

        /// <summary>
        /// Alice counts as present only when a special action id was stored. SaveAgents resets
        /// alice on every save, so a save without an Alice unit gives false here. The invocation is
        /// then looked up by that id among _aliceInvocations and can come back null.
        /// </summary>
        internal bool TryGetAliceData(out AliceData data, out AliceInvocation specialAction)
        {
            if (!HasOnGoingMission || _data.alice.specialActionId.IsNullOrEmpty())
            {
                data = default;
                specialAction = null;
                return false;
            }
            
            data = _data.alice;
            specialAction = GetInvocation(data.specialActionId);
            return true;
        }

        /// <summary>
        /// Whether a boss exists is read from the hasBoss flag inside BossData. SaveBoss leaves
        /// BossData at default when the map had no boss.
        /// </summary>
        public bool TryGetBossData(out BossData data)
        {
            if (!HasOnGoingMission || !_data.boss.hasBoss)
            {
                data = default;
                return false;
            }

            data = _data.boss;
            return true;
        }
        
        /// <summary>
        /// Clear replaces Data with an empty object rather than null. HasOnGoingMission then turns
        /// false, but EnemiesSpawnSeed and the run counters return the Data field defaults of -1
        /// instead of the clock seed or 0.
        /// </summary>
        public void Clear()
        {
            _abilityUsesCount.Clear();
            _unitsData.Clear();
            _data = new Data();
        }
        
        public string Serialize()
        {
            // Serializing before any Save or Deserialize writes out an empty Data, because
            // SaveData creates one on demand.
            return JsonUtility.ToJson(SaveData);
        }

        public void Deserialize(string json)
        {
            // Replaces the whole snapshot at once. The ability and unit trackers are not changed
            // here.
            _data = JsonUtility.FromJson<Data>(json);
        }

        /// <summary>
        /// JsonUtility writes these public fields. The -1 defaults on the seed and run counters
        /// mark values that were never saved.
        /// </summary>
        [Serializable]
        private class Data
        {
            public string onGoingMissionId = default;
            public int enemiesSpawnSeed = -1;
            public SMissionRewardsData rewards = default;
            public string secondaryObjective = default;
            public FlowData flow = default;
            public List<PlayerUnitData> players = default;
            public List<PlayerUnitData> assists = default;
            public AliceData alice = default;
            public List<EnemyUnitData> enemies = default;
            public List<PropData> props = default;
            public int campaignCompletionCount = -1;
            public int regionsWonInRunCount = -1;
            public List<VehicleData> vehicles = default;
            public List<DelayedVehicleData> delayedVehicles = default;
            public int roomsWithoutPowSpawn = default;
            public List<PrisonerData> prisoners = default;
            public List<MinerData> miners = default;
            public List<DelayedHitData> delayedHits = default;
            public BossData boss = default;
            public RoomsData rooms = default;
            public AbilityUsesCountData abilityUses = default;
            public ProvocationData provocationData = default;
            public ExtraUnitsData extraUnitsData = default;
            public EnemyReinforcementsData enemyReinforcements = default;
        }

        [Serializable]
        internal struct RoomsData
        {
            public List<RoomEntry> path;

            public RoomsData(RevealedRoomsContext context)
            {
                // Sized to the number of revealed rooms, and filled in the same order as
                // context.Rooms.
                path = new List<RoomEntry>(context.Rooms.Count);
                foreach (MissionPathEntry entry in context.Rooms)
                {
                    path.Add(new RoomEntry(entry));
                }
            }
        }
        
        [Serializable]
        internal struct RoomEntry
        {
            public string roomId;
            public string poolId;
            public EDirection direction;
            public List<UnlockedTransition> unlockedTransitions;
            public int turnOfReveal;
            public bool removed;
            public int revealedFromRoomIndex;
            public Vector3 disjointedOffset;

            public RoomEntry(MissionPathEntry entry)
            {
                roomId = entry.roomId;
                poolId = entry.poolId;
                direction = entry.direction;
                // The unlocked transitions are copied from a direction-to-pool dictionary into a
                // list of UnlockedTransition pairs, because JsonUtility cannot serialize
                // dictionaries.
                unlockedTransitions = new List<UnlockedTransition>(4);
                turnOfReveal = entry.turnOfReveal;
                removed = entry.removed;
                revealedFromRoomIndex = entry.revealedFromRoomIndex;
                disjointedOffset = entry.disjointedOffset;
                foreach (KeyValuePair<EDirection,string> pair in entry.unlockedTransitions)
                {
                    unlockedTransitions.Add(new UnlockedTransition
                    {
                        direction = pair.Key,
                        toPool = pair.Value
                    });
                }
            }
        }

        /// <summary>
        /// Used for both players and assists, and wraps only the shared character state.
        /// </summary>
        [Serializable]
        private struct PlayerUnitData
        {
            public CharacterInstanceData data;

            public PlayerUnitData(CharacterInstance a, bool canRevive, int turnOfDeath)
            {
                data = new CharacterInstanceData(a, canRevive, turnOfDeath);
            }
        }

        [Serializable]
        internal struct AliceData
        {
            public CharacterInstanceData data;
            public string specialActionId;
            public int currentDuration;

            /// <summary>
            /// Calling this() zeroes every field before they are assigned. Alice is always saved as
            /// not revivable, with a turn of death of -1.
            /// </summary>
            public AliceData(CharacterInstance a, AliceInvocation aliceInvocation) : this()
            {
                data = new CharacterInstanceData(a, false, -1);
                currentDuration = aliceInvocation.CurrentDurationInTurns;
                specialActionId = aliceInvocation.UniqueId;
            }
        }
        
        [Serializable]
        internal struct EnemyUnitData
        {
            public CharacterInstanceData data;
            public EnemyInstanceData enemy;

            /// <summary>
            /// Adds enemy-specific state, built against the tactic map graph, to the shared
            /// character state.
            /// </summary>
            public EnemyUnitData(CharacterInstance a, TacticMapGraph tacticMap, bool canRevive, int turnOfDeath)
            {
                data = new CharacterInstanceData(a, canRevive, turnOfDeath);
                enemy = new EnemyInstanceData(a, tacticMap);
            }
        }
        
        [Serializable]
        internal struct VehicleData
        {
            public VehicleInstanceData data;

            public VehicleData(VehicleInstance vehicle)
            {
                data = new VehicleInstanceData(vehicle);
            }
        }

        [Serializable]
        private struct FlowData
        {
            public int turns;
            public EObjectiveStatus secondaryObjective;
        }

        [Serializable]
        internal struct UnlockedTransition
        {
            public EDirection direction;
            public string toPool;
        }

        /// <summary>
        /// Builds the enemy, player and assist lists fresh on each call, sized to the full agent
        /// count as an upper bound. Alice is reset to default so that an Alice from an earlier save
        /// does not carry over.
        /// </summary>
        private void SaveAgents(List<CharacterInstance> agents)
        {
            _data.enemies = new List<EnemyUnitData>(agents.Count);
            _data.players = new List<PlayerUnitData>(agents.Count);
            _data.assists = new List<PlayerUnitData>(agents.Count);
            _data.alice = default;

            // The checks run in a fixed order: enemy first, then Alice, then assist, then player.
            // A character that matches several checks is stored only under the first one. If more
            // than one character matches an Alice invocation, the last one processed overwrites
            // alice.
            foreach (CharacterInstance a in agents)
            {
                // The turn of death is looked up for every character, but it is not passed on for
                // Alice.
                int turnOfDeath = _unitsData.TurnOfDeath(a);
                
                if (a.IsEnemy())
                {
                    _data.enemies.Add(new EnemyUnitData(a, _flow.TacticMap, CanRevive(a), turnOfDeath));
                    continue;
                }

                if (IsAliceInvocation(a, out AliceInvocation invocation))
                {
                    _data.alice = new AliceData(a, invocation);
                    continue;
                }

                if (_flow.IsAssist(a))
                {
                    // Assists are always stored as not revivable, whatever their health.
                    PlayerUnitData assist = new PlayerUnitData(a, false, turnOfDeath);
                    _data.assists.Add(assist);
                    continue;
                }
                
                PlayerUnitData player = new PlayerUnitData(a, CanRevive(a), turnOfDeath);
                _data.players.Add(player);
            }
        }

        /// <summary>
        /// Only dead units are asked about revival, so a living unit always saves false.
        /// </summary>
        private bool CanRevive(CharacterInstance unit)
        {
            return !unit.Alive && _canRevive.CanRevive(unit);
        }

        /// <summary>
        /// Returns the first configured invocation that claims this character, or null and false
        /// when none does.
        /// </summary>
        private bool IsAliceInvocation(CharacterInstance a, out AliceInvocation invocation)
        {
            foreach (AliceInvocation aliceInvocation in _aliceInvocations)
            {
                if(!aliceInvocation.IsInstance(a)) continue;
                
                invocation = aliceInvocation;
                return true;
            }

            invocation = null;
            return false;
        }

        /// <summary>
        /// Matches by UniqueId, the same id that AliceData stored. Returns null when no configured
        /// invocation has that id.
        /// </summary>
        private AliceInvocation GetInvocation(string id)
        {
            foreach (AliceInvocation aliceInvocation in _aliceInvocations)
            {
                if (aliceInvocation.UniqueId != id) continue;
                return aliceInvocation;
            }

            return null;
        }
        
        private void SaveVehicles(List<VehicleInstance> vehicles)
        {
            // Each Save helper replaces its list completely, so entries from an earlier Save do
            // not remain.
            _data.vehicles = new List<VehicleData>((vehicles).SafeCount());

            foreach (VehicleInstance vehicle in vehicles)
            {
                var data = new VehicleData(vehicle);
                _data.vehicles.Add(data);
            }
        }

        private void SaveDelayedVehicles(List<DelayedVehicleInvocation> vehicles)
        {
            _data.delayedVehicles = new List<DelayedVehicleData>((vehicles).SafeCount());

            foreach (DelayedVehicleInvocation vehicle in vehicles)
            {
                var data = new DelayedVehicleData(vehicle);
                _data.delayedVehicles.Add(data);
            }
        }
        
        private void SavePrisoners(List<PrisonerInstance> prisoners)
        {
            _data.prisoners = new List<PrisonerData>((prisoners).SafeCount());

            foreach (PrisonerInstance prisoner in prisoners)
            {
                var entry = new PrisonerData(prisoner);
                _data.prisoners.Add(entry);
            }
        }

        private void SaveMiners(List<MinerInstance> miners)
        {
            _data.miners = new List<MinerData>(miners.SafeCount());
            
            foreach (MinerInstance minerInstance in miners)
            {
                MinerData entry = new MinerData(minerInstance);
                _data.miners.Add(entry);
            }
        }
        
        private void SaveDelayedHits(IReadOnlyList<DelayedHit> hits)
        {
            _data.delayedHits = new List<DelayedHitData>((hits).SafeCount());
            
            foreach (DelayedHit hit in hits)
            {
                var entry = new DelayedHitData(hit);
                _data.delayedHits.Add(entry);
            }
        }

        private void SaveProps(List<Prop> props)
        {
            _data.props = new List<PropData>(props.SafeCount());
            
            foreach (Prop propInstance in props)
            {
                PropData entry = new PropData(propInstance);
                _data.props.Add(entry);
            }
        }

        /// <summary>
        /// Clears the boss first so a boss from an earlier save is not kept. The boss table then
        /// builds BossData only when a boss exists.
        /// </summary>
        private void SaveBoss(BossInstance boss)
        {
            _data.boss = default;
            if (boss != null)
            {
                _data.boss = _bossTable.Save(_flow.TacticMap, boss);   
            }
        }
    }
}
