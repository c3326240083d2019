/*
 * Rebuilds a mission in progress from the saved TacticMapContext so play can resume. GetRun first
 * restores the selected mission, its rewards and secondary objective, and runs the biome
 * transition. It then rebuilds the room graph and entities, restores turns and objectives, then
 * the gameplay state (delayed hits, ability uses, reinforcements, reveals, boss). Last it re-sets
 * the party and refreshes camera and tilemaps. The steps are yielded in sequence and their order
 * matters: entities need the graph, Alice needs restored vehicles, and delayed hits need restored
 * characters to find their attackers.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.SpecialActions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.EnemyReinforcements;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Rentetor.ValleLia.PlayerRun
{
    public class RestoreOnGoingMissionTransition : TransitionView
    {
        [Header("Data")]
        [SerializeField]
        private TacticMapContext _tacticMapContext;
        [SerializeField]
        private MissionsTable _missionsTable;
        [SerializeField]
        private MissionSheetReference _selectedMission;
        [SerializeField]
        private MissionRewardReference _selectedMissionMainReward;
        [SerializeField]
        private MissionRewardReference _selectedMissionSecondaryReward;
        [SerializeField]
        private MissionObjectiveReference _selectedMissionSecondaryObjective;
        
        [Header("Flow")]
        [SerializeField]
        private TacticMapFlowManager _flow;
        [SerializeField]
        private TacticMapFactory _tacticMapFactory;
        [SerializeField]
        private CharacterInstanceFactory _characterInstanceFactory;
        [SerializeField]
        private TilemapGraph _graph;
        [SerializeField] 
        private ElectricMineBonusesComputer _electricMineBonuses;
        
        [Header("Gameplay")]
        [SerializeField]
        private ObjectivesContextReference _objectives;
        [SerializeField]
        private DelayedHitsListValue _delayedHits;
        [SerializeField]
        private List<CharacterParty> _parties;
        [SerializeField]
        private AbilitiesTable _abilitiesTable;
        [SerializeField]
        private AbilityUsesCount _abilityUsesCount;
        [SerializeField]
        private UnitsTrackedData _unitsData;
        [SerializeField]
        private ProvocationPostProcessor _provocationPostProcessor;
        [SerializeField] 
        private EnemyReinforcementsContextReference _enemyReinforcements;
        [SerializeField] 
        private SetMissionBiomeTransition _setMissionBiomeTransition;
        [SerializeField]
        private Difficulty.RoomProfileDifficultyTable _difficultyTable;

        [Header("View")]
        [SerializeField]
        private bool _dropTilemaps = true;

        protected override IEnumerator GetRun()
        {
            RestoreData();
            
            yield return _setMissionBiomeTransition.Run();
            
            yield return RestoreGraphAndEntities();
            _flow.RestoreTurns(_tacticMapContext.Turns);
            // Statuses are reset before gameplay is restored. The update callback below waits
            // until delayed hits, reveals and the boss are back, and is skipped when
            // _flow.Objectives is null.
            _objectives.Object.SetStatuses(EObjectiveStatus.None, _tacticMapContext.SecondaryObjective);

            yield return RestoreGameplay();
            _flow.Objectives?.CallUpdateCallback();
            yield return _flow.ForceSetParty();
            
            // Bounds and tilemaps are refreshed last, once every room and entity has been placed.
            _flow.Camera.ResetBounds();
            _flow.TacticMap.ForceRefreshTilemaps();
        }

        private void RestoreData()
        {
            // The mission is looked up by its saved id and assigned even if null. Main and
            // secondary rewards are then looked up for that mission and stored with SafeSetObject.
            MissionSheet mission = _missionsTable.GetSheet(_tacticMapContext.MissionId);
            _selectedMission.SetObject(mission);
            SMissionRewardsData rewardsData = _tacticMapContext.GetRewardsData();
            rewardsData.TryGetReward(mission, out MissionReward mainReward);
            _selectedMissionMainReward.SafeSetObject(mainReward);
            rewardsData.TryGetReward(mission, out MissionReward secondaryReward, EMissionRewardCategory.Secondary);
            _selectedMissionSecondaryReward.SafeSetObject(secondaryReward);
            
            // Without a mission there are no secondary objectives to search, so the objective
            // reference is left untouched.
            if (mission.IsNull()) return;
            
            string id = _tacticMapContext.SecondaryObjectiveId();
            foreach (MissionObjective objective in mission.SecondaryObjectives)
            {
                // Objectives are matched by asset name against the saved id; the first match wins,
                // and no match leaves the reference unchanged.
                if (objective.name == id)
                {
                    _selectedMissionSecondaryObjective.SafeSetObject(objective);
                    break;
                }
            }
        }

        private IEnumerator RestoreGraphAndEntities()
        {
            // Desynchronized state is cleared before any entity is recreated. The graph comes
            // first because everything is placed on its nodes. Vehicles are restored before
            // characters so TryRestoreAlice can find her vehicle, and full props come last.
            SynchronizationHelper.ClearDesynchronized();
            yield return RestoreGraph();
            yield return RestorePropFallbacks();
            yield return RestoreVehicles();
            yield return RestoreCharacters();
            yield return RestoreProps();
        }
        
        private IEnumerator RestoreGameplay()
        {
            yield return RestoreDelayedHits();
            yield return RestoreMisc();
            // The pooled scope lives only for RevealAll and is disposed before delayed vehicles
            // and props are handled.
            using (BlockRevealPostProcessScope.Pool(_flow))
            {
                yield return _flow.RevealAll(_dropTilemaps);
            }
            yield return RestoreDelayedVehicles();
            yield return RevealProps();

            // Boss data is used twice: RestoreCharacters respawns the boss, and this step calls
            // RestoreBoss after the map has been revealed.
            if (_tacticMapContext.TryGetBossData(out BossData bossData))
            {
                yield return _tacticMapFactory.RestoreBoss(_flow.TacticMap, bossData);
            }
        }

        private IEnumerator RestoreGraph()
        {
            using (PoolableList<MissionPathEntry>.Pool(out var path))
            {
                // Each saved room entry becomes a MissionPathEntry carrying its pool, direction,
                // reveal turn, removal flag, source room index and offset, plus every unlocked
                // transition. The pooled list stays alive until RestoreGraph has used it.
                foreach (TacticMapContext.RoomEntry entry in _tacticMapContext.Rooms.path)
                {
                    MissionPathEntry missionPath = new MissionPathEntry(entry.roomId, entry.poolId, entry.direction, entry.turnOfReveal, entry.removed, entry.revealedFromRoomIndex, entry.disjointedOffset);
                    foreach (TacticMapContext.UnlockedTransition transition in entry.unlockedTransitions)
                    {
                        missionPath.AddTransition(transition.direction, transition.toPool);
                    }
                    path.Add(missionPath);
                }
            
                yield return _flow.RestoreGraph(_graph, path);
                // Spawn parameters come from the saved seed and completion counts, and are applied
                // once the graph exists.
                _flow.TacticMap.SetUpSpawnParameters(_tacticMapContext.EnemiesSpawnSeed, _tacticMapContext.CampaignsCompletionCount,
                    _tacticMapContext.RegionsWonInRunCount, _difficultyTable);
            }
        }

        private IEnumerator RestorePropFallbacks()
        {
            // Saved indices without prop data are skipped. ClearExtendedDuplicates runs once,
            // after all fallbacks are placed; no frames pass, and yield break only makes this a
            // coroutine.
            for (int index = 0, count = _tacticMapContext.PropsCount; index < count; index++)
            {
                if (_tacticMapContext.TryGetPropData(index, out PropData propData))
                {
                    _tacticMapFactory.RestorePropFallbacks(_flow.TacticMap, propData);
                }
            }
            
            _flow.TacticMap.ClearExtendedDuplicates();
            yield break;
        }

        private IEnumerator RestoreProps()
        {
            for (int index = 0, count = _tacticMapContext.PropsCount; index < count; index++)
            {
                if (_tacticMapContext.TryGetPropData(index, out PropData propData))
                {
                    yield return _tacticMapFactory.RestoreProp(_flow.TacticMap, propData);
                }
            }
            // Mine bonuses are restored after every prop is back on the map.
            _electricMineBonuses.RestoreBonuses();
        }

        private IEnumerator RestoreVehicles()
        {
            for (int index = 0, count = _tacticMapContext.VehiclesCount; index < count; index++)
            {
                TacticMapContext.VehicleData vehicleData = _tacticMapContext.GetVehicleData(index);
                yield return _tacticMapFactory.RestoreVehicle(_flow.TacticMap, vehicleData.data);
            }
        }

        private IEnumerator RestoreCharacters()
        {
            int count = _tacticMapContext.PlayersCount;
            // Players are spawned from the saved count alone, flipped. Assists are then restored
            // one at a time from their saved data.
            yield return _characterInstanceFactory.SpawnPlayerParty(count, flip: true, flow: _flow.TacticMap);
            
            for (int index = 0, length = _tacticMapContext.AssistsCount; index < length; index++)
            {
                using (PoolableWrapper<CharacterInstance> agent = PoolableWrapper<CharacterInstance>.Pool())
                {
                    CharacterInstanceData data = _tacticMapContext.GetAssistData(index);
                    yield return _characterInstanceFactory.RestoreAssist(_flow.TacticMap, data, agent);
                    // An assist saved with hp at or below zero is still restored and then removed;
                    // for example, hp 0 gives a restore followed by RemovePlayerCharacter.
                    if (data.hp <= 0)
                    {
                        yield return _flow.RemovePlayerCharacter(agent.value);
                    }
                }
            }

            // After assists come enemies, the flow's own character restore, Alice, prisoners,
            // miners and the boss respawn, in that order.
            yield return _characterInstanceFactory.RestoreEnemyParty(_flow.TacticMap);
            yield return _flow.RestoreCharacters();
            yield return TryRestoreAlice();
            yield return RestorePrisoners();
            yield return RestoreMiners();
            if (_tacticMapContext.TryGetBossData(out BossData bossData))
            {
                yield return _tacticMapFactory.RespawnBoss(_flow.TacticMap, bossData);
            }
        }

        private IEnumerator TryRestoreAlice()
        {
            // Nothing happens without saved Alice data. Otherwise she is restored onto the vehicle
            // standing on her saved node, with her remaining duration.
            if (!_tacticMapContext.TryGetAliceData(out TacticMapContext.AliceData aliceData, out AliceInvocation alice)) yield break;
            
            Vector3Int nodeCoordinates = aliceData.data.node;
            VehicleInstance vehicle = _flow.TacticMap.GetVehicle(_flow.TacticMap.GetNodeByCoordinates(nodeCoordinates));
            // A missing vehicle logs an error and skips Alice rather than restoring her without a
            // target.
            if (vehicle.IsNull())
            {
                Debug.LogError($"Could not find a vehicle at {nodeCoordinates} to restore Alice!", this);
                yield break;
            }
            SAContext context = new SAContext()
            {
                vehicleTarget = vehicle
            };
            yield return alice.Restore(context, aliceData.currentDuration);
        }
        
        private IEnumerator RestorePrisoners()
        {
            // Copied onto the map so MissionVictorySaveDataTransition reads the same count when
            // this mission is won.
            _flow.TacticMap.RoomsWithoutPowSpawn = _tacticMapContext.RoomsWithoutPowSpawn;
            for (int index = 0, count = _tacticMapContext.PrisonersCount; index < count; index++)
            {
                var prisonerData = _tacticMapContext.GetPrisonerData(index);
                yield return _tacticMapFactory.RestorePrisoner(_flow.TacticMap, prisonerData);
            }
        }
        
        private IEnumerator RestoreMiners()
        {
            for (int index = 0, count = _tacticMapContext.MinersCount; index < count; index++)
            {
                var prisonerData = _tacticMapContext.GetMinerData(index);
                yield return _tacticMapFactory.RestoreMiner(_flow.TacticMap, prisonerData);
            }
        }

        private IEnumerator RestoreDelayedVehicles()
        {
            for (int index = 0, count = _tacticMapContext.DelayedVehiclesCount; index < count; index++)
            {
                DelayedVehicleData data = _tacticMapContext.GetDelayedVehicleData(index);
                yield return _tacticMapFactory.RestoreDelayedVehicle(_flow.TacticMap, data);
            }
        }
        
        private IEnumerator RestoreDelayedHits()
        {
            TacticMapGraph flow = _flow.TacticMap;
            for (int index = 0, count = _tacticMapContext.DelayedHitsCount; index < count; index++)
            {
                // A hit is rebuilt only when its data exists and its attacker is found among
                // _parties, so characters must already be restored. Other hits are dropped
                // silently.
                if (_tacticMapContext.TryGetDelayedHitData(index, out DelayedHitData data) &&
                    flow.TryGetCharacter(data.attackerId, _parties, out CharacterInstance attacker))
                {
                    DelayedHit hit = DelayedHit.Pool(flow, attacker, data);
                    _delayedHits.Add(hit);
                }
            }
            yield break;
        }

        private IEnumerator RestoreMisc()
        {
            // All four restorations are synchronous. They run after characters exist, since
            // ability uses and provocation are resolved against _parties.
            _abilityUsesCount.Restore(_tacticMapContext.AbilityUsesData, _abilitiesTable, _flow.TacticMap, _parties);
            _unitsData.Restore(_tacticMapContext.ExtraUnitsData);
            _provocationPostProcessor.Restore(_tacticMapContext.ProvocationData, _parties);
            _enemyReinforcements.Object.Restore(_tacticMapContext.EnemyReinforcementsData);
            yield break;
        }
        
        private IEnumerator RevealProps()
        {
            // Reveals for flames, holy fires, land mines and trampolines are all started before
            // any is awaited, so they play together. The wait returns once every started routine
            // has ended.
            using (PoolableList<WaitForRentetorCoroutine>.Pool(out var waitList))
            {
                using (_flow.TacticMap.PoolPropModules(out List<Flame> flame))
                {
                    foreach (Flame prop in flame)
                    {
                        CoroutineHelper.StartAndAddRoutine(prop.Reveal(), waitList);
                    }
                }

                using (_flow.TacticMap.PoolPropModules(out List<HolyFire> holyFire))
                {
                    foreach (HolyFire prop in holyFire)
                    {
                        CoroutineHelper.StartAndAddRoutine(prop.Reveal(), waitList);
                    }
                }
                
                using (_flow.TacticMap.PoolPropModules(out List<LandMine> mine))
                {
                    foreach (LandMine prop in mine)
                    {
                        CoroutineHelper.StartAndAddRoutine(prop.Reveal(), waitList);
                    }
                }
            
                using (_flow.TacticMap.PoolPropModules(out List<Trampoline> trampoline))
                {
                    foreach (Trampoline prop in trampoline)
                    {
                        CoroutineHelper.StartAndAddRoutine(prop.Reveal(), waitList);
                    }
                }
            
                yield return CoroutineHelper.WaitForRoutines(waitList);
            }
        }
    }
}
