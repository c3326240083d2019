/*
 * Writes a won mission's outcome into the persistent run and profile data, then clears the
 * per-mission state. GetRun reads the mission id, boss node info and prisoner counts from the map
 * contexts and hands them to _saveCampaign. It then records boss and enemy kills in _macro, banks
 * experience and consumes used strategic assets in _saveData. Only after those reads does it clear
 * the tactic contexts and ability uses and push player data through _saveFlow, because the helpers
 * read _abilityUses and _selectedMission before those are reset.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.Profiles;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class MissionVictorySaveDataTransition : TransitionView
    {
        [SerializeField]
        private ProfileReference _profile;
        [SerializeField]
        private PartySaveData _saveData;
        [SerializeField]
        private CharacterParty _playerParty;
        [SerializeField]
        private CharacterParty _enemyParty;
        [SerializeField]
        private TacticMapContext _tacticMapContext;
        [SerializeField]
        private TacticMapContext _tacticMapContextRewind;
        [SerializeField]
        private StrategicMapContext _strategicMapContext;
        [SerializeField]
        private CampaignRunData _saveCampaign;
        [SerializeField]
        private SaveDataFlowPostProcessor _saveFlow;
        [SerializeField]
        private ExperienceConfiguration _experienceConfiguration;
        [SerializeField]
        private MacroData _macro;
        [SerializeField]
        private MissionSheetReference _selectedMission;
        [SerializeField]
        private AbilityUsesCount _abilityUses;
        [SerializeField]
        private TacticMapFlowManager _flow;
        [SerializeField] 
        private PrisonerSheet _pow;
        [SerializeField]
        private List<MissionSheet> _ignoreEnemyKillsMissions;
        
        protected override IEnumerator GetRun()
        {
            // Nothing is saved without both a save and a profile; in that case the transition ends
            // with no state touched.
            if (!_saveData.HasSave || !_profile.HasValue) yield break;
            
            // Runs before any party data is read, so OnMissionVictoryEnd and Experience see the
            // party as this call leaves it.
            _playerParty.RemoveAssistsFromInstances();
            string missionId = _tacticMapContext.MissionId;
            bool bossMission = _strategicMapContext.LatestNodeIsBoss;
            int bossRegionIndex = _strategicMapContext.LatestNodeRegionIndex;
            // Prisoner figures are read from the live map before anything is cleared.
            // RoomsWithoutPowSpawn is the value RestoreOnGoingMissionTransition writes back onto
            // the map when a mission is resumed.
            int powCount = _flow.TacticMap.CountPrisoners(_pow);
            int powNotSpawnedCount = _flow.TacticMap.RoomsWithoutPowSpawn;
            
            _saveCampaign.OnMissionVictoryEnd(_playerParty, missionId, bossMission, bossRegionIndex, powCount, powNotSpawnedCount);
            
            IncrementEnemyKills();
            Experience();
            StrategicAssets();
            
            _tacticMapContext.Clear();
            _tacticMapContextRewind.Clear();
            _abilityUses.Clear();
            _saveFlow.SetPlayerData();
            _selectedMission.ResetPoolsPicks();
        }

        private void IncrementEnemyKills()
        {
            // Missions listed in _ignoreEnemyKillsMissions skip both boss and enemy kill counting.
            if (_ignoreEnemyKillsMissions.Contains(_selectedMission.SafeGetObject()))
            {
                return;
            }

            if (_strategicMapContext.LatestNodeIsBoss)
            {
                _macro.IncrementCampaignRegionBossKill(_saveCampaign.GetCampaignId(), _strategicMapContext.LatestNodeRegionIndex);
            }
            
            foreach (CharacterInstance enemy in _enemyParty.AllInstances)
            {
                // Only dead enemies that have an enemy sheet count, each recorded under its
                // sheet's UniqueId; survivors and sheetless instances are skipped.
                if (enemy.Alive || enemy.EnemySheet.IsNull()) continue;
                
                _macro.IncrementEnemyKills(enemy.EnemySheet.UniqueId);
            }
        }

        private void Experience()
        {
            foreach (CharacterInstance character in _playerParty.AllInstances)
            {
                // When UnitsMustBeAlive is off, every player character banks its Xp; when it is
                // on, dead characters bank none.
                if (!_experienceConfiguration.UnitsMustBeAlive || character.Alive)
                {
                    _saveData.AddXp(character.Sheet, character.Xp);
                }
            }
        }
        
        private void StrategicAssets()
        {
            // Runs before GetRun clears _abilityUses, so the uses recorded during this mission are
            // still there.
            foreach (SpecialActionProxy asset in _abilityUses.UsedAssets)
            {
                _saveData.ConsumeStrategicAsset(asset);
            }
        }
    }
}
