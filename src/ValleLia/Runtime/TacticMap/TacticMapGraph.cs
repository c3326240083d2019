/*
 * Keeps the state of the mission under way: the mission, the grid of tiles, the rooms revealed so
 * far, the vehicles still to come and the enemies' spawn parameters. Every entity is a child
 * GameObject of the map, so each lookup scans the children and matches them to a node by where
 * they stand. SetUp must run before RevealRoom, which adds tiles to the grid it was given. Fill
 * hands the state out for saving, and the factory's restore methods put it back through Spawn,
 * SpawnPrisoner and AddDelayedVehicle.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.SpecialActions;
using Rentetor.ValleLia.TacticMap.MissionGeneration;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// The tactic map of the mission under way: its rooms (revealed along the mission's path, each adding its tiles to the
    /// grid and maybe a prisoner), the enemies' spawn parameters, and the entities (units, vehicles, props, prisoners,
    /// mines, boss) placed under it.
    /// </summary>
    public partial class TacticMapGraph : MonoBehaviour
    {
        /// <summary>
        /// Wraps the seed that SetUpSpawnParameters writes; being a struct, RoomSeeds returns a
        /// copy of it.
        /// </summary>
        [Serializable]
        public struct RoomSeedsData
        {
            public int seed;
        }

        [SerializeField] private RoomSeedsData _roomSeeds;
        [SerializeField] private int _campaignCompletionCount;
        [SerializeField] private int _regionsWonInRunCount;
        [SerializeField] private int _roomsWithoutPowSpawn;
        /// <summary>
        /// Vehicles still on their way; AddDelayedVehicle appends, Clear empties and Fill copies
        /// them out.
        /// </summary>
        [SerializeField] private List<DelayedVehicleInvocation> _delayedVehicles = new List<DelayedVehicleInvocation>();
        [Header("Prisoners")]
        [SerializeField] private PrisonerSpawnComputer _prisonerSpawn;
        [SerializeField] private PrisonerSheet _pow;

        private readonly RevealedRoomsContext _rooms = new RevealedRoomsContext();
        private MissionSheet _mission;
        private TilemapGraph _tilemap;
        /// <summary>
        /// Numbers the prisoners RevealRoom spawns ("POW 1", "POW 2"...); Clear resets it, so the
        /// names restart with each mission.
        /// </summary>
        private int _prisonersSpawned;

        /// <summary>Raised when something outside the units' turns changed (a rescue...), for a save or a view to follow.</summary>
        public event Action MiscRecorded;

        public RoomSeedsData RoomSeeds => _roomSeeds;
        public int CampaignCompletionCount => _campaignCompletionCount;
        public int RegionsWonInRunCount => _regionsWonInRunCount;
        public RoomProfileDifficulty Profile { get; private set; }

        public int RoomsWithoutPowSpawn
        {
            get => _roomsWithoutPowSpawn;
            set => _roomsWithoutPowSpawn = value;
        }

        public MissionSheet Mission() => _mission;

        /// <summary>Empties the map (rooms, tiles, entities) for <paramref name="mission"/> on <paramref name="tilemap"/>.</summary>
        public void SetUp(MissionSheet mission, TilemapGraph tilemap)
        {
            // Clear sets _mission to null, so it has to run before the new mission and grid are
            // assigned.
            Clear();
            _mission = mission;
            _tilemap = tilemap;
        }

        public void Clear()
        {
            // Destroy only takes effect at the end of the frame, so each child is unparented
            // first; a GetComponentsInChildren call made later in the same frame, such as
            // RevealRoom's scan of rooms, no longer finds them.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Transform child = transform.GetChild(i);
                child.SetParent(null, false);
                Destroy(child.gameObject);
            }
            // On the first SetUp, _tilemap is still unset when Clear runs.
            _tilemap.Safe()?.Clear();
            _rooms.Rooms.Clear();
            _delayedVehicles.Clear();
            _roomsWithoutPowSpawn = 0;
            _prisonersSpawned = 0;
            _mission = null;
        }

        public void SetUpSpawnParameters(int seed, int campaignsCompletionCount, int regionsWonInRunCount, RoomProfileDifficultyTable difficultyTable)
        {
            _roomSeeds.seed = seed;
            _campaignCompletionCount = campaignsCompletionCount;
            _regionsWonInRunCount = regionsWonInRunCount;
            Profile = difficultyTable.Safe()?.GetProfile(regionsWonInRunCount);
        }

        /// <summary>
        /// Adds a room on the path: its tiles join the grid after the rooms before it. A room newly revealed
        /// (<paramref name="spawnPrisoners"/>) may hold a prisoner on its first tile, as the prisoner spawn decides.
        /// </summary>
        public void RevealRoom(MissionPathEntry entry, Room room, bool spawnPrisoners)
        {
            // The room goes to the right of every other room under the map: with rooms 5 and 7
            // tiles wide already placed, it starts at x = 12.
            BoundsInt bounds = room.GetBounds();
            int x = 0;
            foreach (Room other in GetComponentsInChildren<Room>())
            {
                if (other != room) x += other.GetBounds().size.x;
            }
            room.SetPosition(new Vector3Int(x, 0, 0));
            _rooms.Rooms.Add(entry);
            // Disposing the pooled list hands it back, and that includes the early return below.
            using (PoolableList<Node>.Pool(out var nodes))
            {
                _tilemap.AddTiles(room.GetBounds(), nodes);
                // No prisoner if the room was only rebuilt, if there is no spawn computer, or if
                // it added no tiles. nodes[0] is the tile at the bounds' lowest y and lowest x,
                // because AddTiles fills row by row.
                if (!spawnPrisoners || _prisonerSpawn == null || nodes.Count == 0) return;
                // The prefix ++ names the first prisoner "POW 1".
                if (_prisonerSpawn.CanSpawnPOW(this)) SpawnPrisoner(_pow, "POW " + ++_prisonersSpawned, nodes[0].Position);
                else _prisonerSpawn.NoSpawns(this);
            }
        }

        public PrisonerInstance SpawnPrisoner(PrisonerSheet sheet, string id, Vector3 position, bool rescued = false)
        {
            var prisoner = Spawn<PrisonerInstance>(id, position);
            // The node is null when no tile lies under the position.
            prisoner.Init(sheet, GetNodeByPosition(position), rescued);
            return prisoner;
        }

        /// <summary>Places a new entity under the map.</summary>
        public T Spawn<T>(string id, Vector3 position) where T : Component
        {
            // The GameObject's name is the id that the factory's Find and PropData's saved id both
            // go by.
            var entity = new GameObject(id);
            entity.transform.SetParent(transform, false);
            entity.transform.position = position;
            return entity.AddComponent<T>();
        }

        public Node GetNodeByCoordinates(Vector3Int coordinates) => _tilemap.Safe()?.GetNode(coordinates);

        public Node GetNodeByPosition(Vector3 position) => _tilemap.Safe()?.GetNode(position);

        public Node GetNode(Component entity) => GetNodeByPosition(entity.transform.position);

        /// <summary>A free node of the first room, the <paramref name="index"/>-th from its start.</summary>
        public Node GetStartNode(int index) => GetNodeByCoordinates(new Vector3Int(index, 0, 0));

        public VehicleInstance GetVehicle(Node node) => Find<VehicleInstance>(node);

        public bool TryFindPrisoner(Node node, out PrisonerInstance prisoner) => (prisoner = Find<PrisonerInstance>(node)) != null;

        public bool TryFindPropModule<T>(Node node, out T module) where T : Component => (module = Find<T>(node)) != null;

        /// <summary>
        /// The caller must dispose the returned pool. Unlike Find, this also lists inactive
        /// modules.
        /// </summary>
        public PoolableList<T> PoolPropModules<T>(out List<T> modules) where T : Component
        {
            PoolableList<T> pool = PoolableList<T>.Pool(out modules);
            modules.AddRange(GetComponentsInChildren<T>(true));
            return pool;
        }

        public bool TryGetCharacter(string id, List<CharacterParty> parties, out CharacterInstance unit)
        {
            foreach (CharacterParty party in parties)
            {
                // Units are matched by their ToString, and the first party holding a match wins.
                if (party.AllInstances.TryFind(u => u.ToString() == id, out unit)) return true;
            }
            unit = null;
            return false;
        }

        public bool HasBoss() => GetComponentInChildren<BossInstance>() != null;

        public bool HasBoss(BossSheet sheet) => TryGetBoss(out BossInstance boss) && boss.Sheet == sheet;

        public bool TryGetBoss(out BossInstance boss) => (boss = GetComponentInChildren<BossInstance>()) != null;

        /// <summary>The boss of the map when it is one of <paramref name="sheets"/> (kept in <paramref name="boss"/>).</summary>
        public bool TryGetBossFromSheets(List<BossSheet> sheets, ref BossInstance boss) => TryGetBoss(out boss) && sheets.Contains(boss.Sheet);

        /// <summary>The player's units standing on the map.</summary>
        public PoolableList<CharacterInstance> PoolPlayersAlive(out List<CharacterInstance> units) =>
            PoolableList<CharacterInstance>.Pool(Array.FindAll(GetComponentsInChildren<CharacterInstance>(), u => u.IsPlayer() && u.Alive), out units);

        /// <summary>
        /// Counts inactive modules too.
        /// </summary>
        public int CountPropModules<T>() where T : Component => GetComponentsInChildren<T>(true).Length;

        public bool TryFindVehicleOnNode(Node node, out VehicleInstance vehicle) => (vehicle = GetVehicle(node)) != null;

        /// <summary>
        /// Compares sheets by reference, and rescued prisoners count as well.
        /// </summary>
        public int CountPrisoners(PrisonerSheet sheet)
        {
            int count = 0;
            foreach (PrisonerInstance prisoner in GetComponentsInChildren<PrisonerInstance>())
            {
                if (prisoner.Sheet == sheet) count++;
            }
            return count;
        }

        /// <summary>Destroys the props a restore placed twice (same id on the same tile), keeping the first.</summary>
        public void ClearExtendedDuplicates()
        {
            // The key is the name joined to the node's text. A prop off the grid has a null node,
            // so its key is its bare name, and two same-named props off the grid count as
            // duplicates even when they stand apart.
            var seen = new HashSet<string>();
            foreach (Prop prop in GetComponentsInChildren<Prop>())
            {
                // Children come in hierarchy order, so the first one placed survives.
                if (!seen.Add(prop.name + GetNode(prop))) Destroy(prop.gameObject);
            }
        }

        public void RecordMisc() => MiscRecorded?.Invoke();

        public void ForceRefreshTilemaps()
        {
            foreach (Room room in GetComponentsInChildren<Room>()) room.ForceRefreshTilemaps();
        }

        /// <summary>
        /// Appends to the lists without clearing them, and only active children are collected. The
        /// rooms context passed out is the map's own field.
        /// </summary>
        public void Fill(List<VehicleInstance> vehicles, List<DelayedVehicleInvocation> delayedVehicles, List<PrisonerInstance> prisoners,
            List<MinerInstance> miners, List<Prop> props, out BossInstance boss, out RevealedRoomsContext rooms)
        {
            vehicles.AddRange(GetComponentsInChildren<VehicleInstance>());
            delayedVehicles.AddRange(_delayedVehicles);
            prisoners.AddRange(GetComponentsInChildren<PrisonerInstance>());
            miners.AddRange(GetComponentsInChildren<MinerInstance>());
            props.AddRange(GetComponentsInChildren<Prop>());
            boss = GetComponentInChildren<BossInstance>();
            rooms = _rooms;
        }

        public void AddDelayedVehicle(DelayedVehicleInvocation invocation) => _delayedVehicles.Add(invocation);

        /// <summary>
        /// Returns the first active child in hierarchy order that stands on the node; a null node
        /// finds nothing.
        /// </summary>
        private T Find<T>(Node node) where T : Component
        {
            if (node == null) return null;
            foreach (T entity in GetComponentsInChildren<T>())
            {
                if (GetNode(entity) == node) return entity;
            }
            return null;
        }
    }
}
