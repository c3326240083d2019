/*
 * Tracks the progress of one campaign run: which campaign sheet is chosen, how many missions each
 * region has won, whether each region's boss fell, POW spawn counts per won mission, and which
 * party members were alive at each boss kill. From that state it works out credit and token
 * rewards. All of it lives in a lazily created nested Data object, which Serialize and Deserialize
 * round-trip as JSON and which FullRunData also keeps as an archived snapshot. Regions are
 * addressed by index, and GetOrCreateRegionData pads the list, so even read-only queries can grow
 * the stored state. Listeners added through RegisterUpdateCallback fire after campaign selection,
 * each victory and deserialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "CampaignRunData", menuName = "MetalSlug/PlayerRun/CampaignRunData")]
    class CampaignRunData : RentetorScriptableObject, ISaveable, IUpdateable<Action>
    {
        [SerializeField]
        private CampaignsTable _table;
        [SerializeField]
        private CreditsDifficultyTable _creditsDifficultyTable;

        [NonSerialized]
        private Data _data;
        
        private Action _onUpdateCallback;

        /// <summary>
        /// Any read through SaveData creates an empty Data when none exists, so methods that must
        /// tell "no save" apart from "fresh save" test _data before touching this property.
        /// </summary>
        private Data SaveData => _data ??= new Data();

        /// <summary>
        /// Returns the raw field, which may be null, and never creates Data; FullRunData relies on
        /// this to skip a campaign that has no state.
        /// </summary>
        internal Data GetData() => _data;
        
        /// <summary>
        /// Only the id is replaced; regions, mission counts and the defeat flag from an earlier
        /// selection stay in Data.
        /// </summary>
        internal void SelectCampaign(CampaignSheet sheet)
        {
            SaveData.campaignId = sheet.UniqueId;
            CallUpdateCallback();
        }
        
        internal string GetCampaignId() => SaveData.campaignId;
        
        /// <summary>
        /// The sheet is looked up in the table on every call by the stored id, so this is false
        /// whenever the table has no sheet for that id.
        /// </summary>
        internal bool TryGetCampaign(out CampaignSheet sheet)
        {
            sheet = _table.GetSheet(SaveData.campaignId);
            return sheet.IsNotNull();
        }

        internal bool TryGetCurrentRegion(out RegionSheet region)
        {
            // The _data null test must come first: TryGetCampaign goes through SaveData and would
            // create Data, and a fresh Data reports region 0 as current, so a run with no save
            // would otherwise claim a current region.
            if (_data == null || !TryGetCampaign(out CampaignSheet campaign) || !SaveData.TryGetCurrentRegion(out int index))
            {
                region = null;
                return false;
            }
            
            return campaign.TryGetRegion(index, out region);
        }

        internal bool IsLastRegion()
        {
            if (!TryGetCampaign(out CampaignSheet campaign) || !TryGetCurrentRegion(out RegionSheet region))
                return false;
            
            return campaign.IsLastRegion(region);
        }
        
        internal void OnMissionDefeatEnd()
        {
            // Sets only the flag; no update callback is fired here.
            SaveData.defeat = true;
        }
        
        internal bool IsCampaignDefeat()
        {
            return SaveData.defeat;
        }
        
        internal void OnMissionVictoryEnd(CharacterParty playerParty, string missionId, bool isBoss,
            int regionIndex, int spawnedPows, int roomsWithoutPowSpawn)
        {
            // Null only for a negative regionIndex, in which case the whole victory is dropped and
            // no callback fires.
            Data.RegionData regionData = SaveData.GetOrCreateRegionData(regionIndex);
            if(regionData == null)
                return;
            
            // The win count rises on every victory, even when missionId was already won; the
            // mission entry is found or created, so a replay reuses one entry and overwrites its
            // POW counts.
            regionData.MissionWinCount++;

            var missionData = regionData.GetOrCreateMissionData(missionId);
            missionData.spawnedPOWs = spawnedPows;
            missionData.roomsWithNoPowSpawns = roomsWithoutPowSpawn;
            
            if (!isBoss)
            {
                CallUpdateCallback();
                return;
            }
            
            // A boss victory marks the region complete, then writes a survivor flag for each
            // member of the party. Characters already stored get overwritten, and characters
            // absent from the party keep their earlier values.
            regionData.BossKill = true;
            
            foreach (CharacterInstance instance in playerParty.AllInstances)
            {
                string characterId = instance.Sheet.UniqueId;
                Data.CharacterData characterData = regionData.GetOrCreateCharacterData(characterId);
                characterData.WasAliveWhenBossDie = instance.Alive; 
            }
            CallUpdateCallback();
        }
        
        /// <summary>
        /// Goes through GetOrCreateRegionData, so asking about an index past the stored list
        /// appends empty regions up to it.
        /// </summary>
        internal bool IsRegionComplete(int regionIndex)
        {
            return SaveData.GetOrCreateRegionData(regionIndex).BossKill;
        }

        internal bool TryGetLastRegionComplete(out int regionIndex)
        {
            return SaveData.TryGetLastCompleteRegion(out regionIndex);
        }
        
        /// <summary>
        /// An unknown character or region is created on the spot, so the answer for it is false.
        /// </summary>
        internal bool GetWasAliveWhenBossDie(string characterId, int regionIndex)
        {
            return SaveData.GetOrCreateRegionData(regionIndex).GetOrCreateCharacterData(characterId).WasAliveWhenBossDie;
        }

        /// <summary>
        /// Every region of the sheet needs its boss killed. A sheet with zero regions counts as
        /// completed, because the loop never runs.
        /// </summary>
        internal bool IsCampaignCompleted()
        {
            if (!TryGetCampaign(out CampaignSheet campaign))
                return false;
            
            int regionCount = campaign.RegionCount;
            for (int i = 0; i < regionCount; i++)
            {
                if (!IsRegionComplete(i))
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Sums only the first RegionCount entries of the sheet, so stored regions beyond the
        /// sheet's length are ignored.
        /// </summary>
        internal int GetMissionWinCount()
        {
            int count = 0;
            if (!TryGetCampaign(out CampaignSheet campaign))
                return 0;
            // The regions list is only valid inside this using block, whose handle is disposed on
            // exit.
            using (campaign.PoolRegions(out var regions))
            {
                int regionCount = regions.Count;
                Data data = SaveData;
                for (int i = 0; i < regionCount; i++)
                {
                    Data.RegionData regionData = data.GetOrCreateRegionData(i);
                    count += regionData.MissionWinCount;
                }
                return count;
            }
        }

        internal int GetCurrentRegionMissionWinCount()
        {
            // With no save this returns 0 rather than the count for a freshly created region 0.
            if(_data == null || !SaveData.TryGetCurrentRegion(out int regionIndex))
                return 0;
            
            return SaveData.GetOrCreateRegionData(regionIndex).MissionWinCount;
        }

        /// <summary>
        /// For each boss-killed region, each character stored as alive at the kill gains that
        /// region's TokenBossKill on top of its current value in the dictionary. Example: a
        /// character already at 2, alive for two bosses worth 3 each, ends at 8.
        /// </summary>
        internal Dictionary<string, int> FillTokenRewards(Dictionary<string, int> tokenPerCharacter)
        {
            if(!TryGetCampaign(out CampaignSheet campaign))
                return tokenPerCharacter;
            using (campaign.PoolRegions(out List<RegionSheet> regions))
            {
                int regionCount = regions.Count;
                Data data = SaveData;
                for (int i = 0; i < regionCount; i++)
                {
                    Data.RegionData regionData = data.GetOrCreateRegionData(i);
                    if (!regionData.BossKill)
                        continue ;
                    RegionSheet region = regions[i];
                    foreach (Data.CharacterData characterData in regionData.Characters)
                    {
                        if (!characterData.WasAliveWhenBossDie)
                            continue;
                        
                        // A missing key leaves tokenCount at 0, so new characters start from the
                        // region's token value alone.
                        tokenPerCharacter.TryGetValue(characterData.CharacterId, out var tokenCount);
                        
                        tokenPerCharacter.SafeAddOrReplace(characterData.CharacterId, region.TokenBossKill + tokenCount);
                    }
                }
                return tokenPerCharacter;
            }
        }
        
        internal void DebugForceDefeat()
        {
            OnMissionDefeatEnd();
        }

        /// <summary>
        /// Marks every region of the sheet as boss-killed without touching mission counts or
        /// character flags, and fires no callback.
        /// </summary>
        internal void DebugForceVictory()
        {
            if(!TryGetCampaign(out CampaignSheet campaign))
                return;
            Data data = SaveData;
            int regionCount = campaign.RegionCount;
            for (int i = 0; i < regionCount; i++)
            {
                data.GetOrCreateRegionData(i).BossKill = true;
            }
        }

        /// <summary>
        /// Covers only the missions won in the current region; both outputs are 0 when there is no
        /// save.
        /// </summary>
        internal void GetPowsSpawn(out int allSpawns, out int allRoomsWithoutSpawn)
        {
            allSpawns = 0;
            allRoomsWithoutSpawn = 0;
            if(_data == null || !SaveData.TryGetCurrentRegion(out int regionIndex))
                return;
            foreach (Data.MissionData beenMissionData in SaveData.GetOrCreateRegionData(regionIndex).CompletedMissions)
            {
                allSpawns += beenMissionData.spawnedPOWs;
                allRoomsWithoutSpawn += beenMissionData.roomsWithNoPowSpawns;
            }
        }

        /// <summary>
        /// The caller owns the returned handle and must dispose it. The list stays empty when no
        /// campaign resolves; otherwise it holds each won mission id once across all regions.
        /// </summary>
        internal PoolableList<string> PoolMissionsWin(out List<string> missions)
        {
            PoolableList<string> poolableMissions = PoolableList<string>.Pool(out missions);
            if (!TryGetCampaign(out CampaignSheet campaign))
                return poolableMissions;
            
            using (campaign.PoolRegions(out List<RegionSheet> regions))
            {
                int regionCount = regions.Count;
                Data data = SaveData;
                for (int i = 0; i < regionCount; i++)
                {
                    Data.RegionData regionData = data.GetOrCreateRegionData(i);
                    foreach (Data.MissionData missionData in regionData.CompletedMissions)
                    {
                        missions.AddNotNullNoDuplicate(missionData.MissionId);
                    }
                }
            }
            return poolableMissions;
        }

        /// <summary>
        /// Adds mission wins times CreditPerMission plus CreditBossKill for each beaten region,
        /// then applies the difficulty table once to the sum. Example: region A with 2 wins at 10
        /// and a boss worth 50 gives 70, and region B with 1 win gives 10, so 80 goes into
        /// GetModifiedPrice.
        /// </summary>
        internal int GetTotalRewardCredits()
        {
            if (!TryGetCampaign(out CampaignSheet campaign))
                return 0;
            using (campaign.PoolRegions(out List<RegionSheet> regions))
            {
                int regionCount = regions.Count;
                Data data = SaveData;
                int credit = 0;
                for (int i = 0; i < regionCount; i++)
                {
                    RegionSheet region = regions[i];
                    Data.RegionData regionData = data.GetOrCreateRegionData(i);
                    credit += regionData.MissionWinCount * region.CreditPerMission;
                    if (regionData.BossKill)
                        credit += region.CreditBossKill;
                }
                credit = _creditsDifficultyTable.GetModifiedPrice(credit);
                return credit;
            }
        }

        internal int GetRegionRewardCredits(out int regionCompletedCount)
        {
            return GetRegionRewardCredits(SaveData, out regionCompletedCount);
        }

        /// <summary>
        /// Lets FullRunData price archived snapshots with this object's campaign table and
        /// difficulty table. A null campaignData passes a null id to the table lookup.
        /// </summary>
        internal int GetRegionRewardCredits(Data campaignData, out int regionCompletedCount)
        {
            CampaignSheet campaign = _table.GetSheet(campaignData?.campaignId);
            // The count is set before the early return, so callers get 0 when the campaign does
            // not resolve.
            regionCompletedCount = 0;
            if(campaign.IsNull())
                return 0;
            using (campaign.PoolRegions(out var regions))
            {
                int regionCount = regions.Count;
                int credit = 0;
                for (int i = 0; i < regionCount; i++)
                {
                    RegionSheet region = regions[i];
                    Data.RegionData regionData = campaignData.GetOrCreateRegionData(i);
                    if (regionData.BossKill)
                    {
                        regionCompletedCount++;
                        credit += region.CreditBossKill;
                    }
                }
                credit = _creditsDifficultyTable.GetModifiedPrice(credit);
                return credit;
            }
        }
        
        internal int GetMissionRewardCredits(out int missionCompletedCount)
        {
            return GetMissionRewardCredits(SaveData, out missionCompletedCount);
        }
        
        /// <summary>
        /// Same shape as the region overload, but it counts every mission win and prices each one
        /// at its region's CreditPerMission, with the difficulty table applied once at the end.
        /// </summary>
        internal int GetMissionRewardCredits(Data campaignData, out int missionCompletedCount)
        {
            CampaignSheet campaign = _table.GetSheet(campaignData?.campaignId);
            missionCompletedCount = 0;
            if(campaign.IsNull())
                return 0;
            using (campaign.PoolRegions(out var regions))
            {
                int regionCount = regions.Count;
                int credit = 0;
                for (int i = 0; i < regionCount; i++)
                {
                    RegionSheet region = regions[i];
                    Data.RegionData regionData = campaignData.GetOrCreateRegionData(i);
                    missionCompletedCount += regionData.MissionWinCount;
                    credit += regionData.MissionWinCount * region.CreditPerMission;
                }
                credit = _creditsDifficultyTable.GetModifiedPrice(credit);
                return credit;
            }
        }

        /// <summary>
        /// True subscribes and false unsubscribes. Subscribing the same delegate twice makes it
        /// fire twice, following the usual delegate combine rules.
        /// </summary>
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle)
                _onUpdateCallback += callback;
            else
                _onUpdateCallback -= callback;
        }
        
        public void CallUpdateCallback()
        {
            _onUpdateCallback?.Invoke();
        }
        
        /// <summary>
        /// Replaces all run state with an empty Data but does not notify listeners.
        /// </summary>
        public void Clear()
        {
            _data = new Data();
        }

        /// <summary>
        /// Goes through SaveData, so saving with no state writes an empty Data and creates it in
        /// memory.
        /// </summary>
        public string Serialize()
        {
            return JsonUtility.ToJson(SaveData);
        }

        /// <summary>
        /// Replaces the whole state with the parsed object and then notifies listeners.
        /// </summary>
        public void Deserialize(string json)
        {
            _data = JsonUtility.FromJson<Data>(json);
            CallUpdateCallback();
        }

        /// <summary>
        /// The JSON shape of one campaign run. FullRunData stores these objects as archived
        /// completed runs.
        /// </summary>
        [System.Serializable]
        internal class Data
        {
            public string campaignId = string.Empty;

            public bool defeat;
            
            [SerializeField]
            private List<RegionData> _regions;
            
            /// <summary>
            /// Created on first access, so callers never see a null list; 5 is only the starting
            /// capacity.
            /// </summary>
            private List<RegionData> Regions => _regions ??= new List<RegionData>(5);
            
            /// <summary>
            /// Example: with no stored regions, index 2 appends three empty entries and returns the
            /// third one. A negative index returns null without changing the list.
            /// </summary>
            public RegionData GetOrCreateRegionData(int index)
            {
                if(index < 0)
                    return null;
                List<RegionData> regions = Regions;
                // Note: In case the first regions were not played
                for (int i = regions.Count; i < index+1; i++)
                {
                    regions.Add(new RegionData());
                }
                return regions[index];
            }

            /// <summary>
            /// Finds the last index in the unbroken run of boss kills starting at region 0. Boss
            /// kills [true, true, false, true] give 1, and [false, ...] gives -1 while still
            /// returning true. Only an empty list returns false.
            /// </summary>
            public bool TryGetLastCompleteRegion(out int regionIndex)
            {
                if (Regions.Count == 0)
                {
                    regionIndex = 0;
                    return false;
                }
                // Note: In case the first regions were not played
                int lastRegion = -1;
                int count = Regions.Count;
                for (int i = 0; i < count; i++)
                {
                    RegionData regionData = Regions[i];
                    if (!regionData.BossKill)
                        break;
                    lastRegion = i;
                }
                regionIndex = lastRegion;
                return true;
            }

            /// <summary>
            /// Picks the first region whose boss is still alive, but never goes past the last
            /// stored entry, because the loop stops at Count-1. Boss kills [true, true, false] give
            /// 2, and [true, true] give 1. It always returns true, with 0 for an empty list.
            /// </summary>
            public bool TryGetCurrentRegion(out int regionIndex)
            {
                regionIndex = 0;
                // Note: In case the first regions were not played
                if (Regions.Count == 0)
                    return true;
                
                int count = Regions.Count;
                for (int i = 0; i < count-1; i++)
                {
                    RegionData regionData = Regions[i];
                    if (!regionData.BossKill)
                        break;
                    regionIndex = i+1;
                }
                return true;
            }

            [Serializable]
            public class RegionData
            {
                [SerializeField]
                private bool _bossKill;
                
                [SerializeField]
                private int _missionWinCount;

                [SerializeField]
                private List<CharacterData> _characters;

                public List<CharacterData> Characters => _characters ??= new List<CharacterData>(3);
                
                [SerializeField]
                private List<MissionData> _completedMissions;

                public List<MissionData> CompletedMissions => _completedMissions ??= new List<MissionData>(16);
                
                public bool BossKill { get => _bossKill; set => _bossKill = value; }
                public int MissionWinCount { get => _missionWinCount; set => _missionWinCount = value; }

                /// <summary>
                /// A linear search by id, so each character appears at most once per region; a miss
                /// appends a new entry whose flag is false.
                /// </summary>
                public CharacterData GetOrCreateCharacterData(string uniqueId)
                {
                    foreach (CharacterData characterData in Characters)
                    {
                        if (characterData.CharacterId == uniqueId)
                            return characterData;
                    }
                    var data = new CharacterData(uniqueId);
                    Characters.Add(data);
                    return data;
                }
                
                /// <summary>
                /// In this class only OnMissionVictoryEnd calls this, so the CompletedMissions
                /// entries are won missions, one per id.
                /// </summary>
                public MissionData GetOrCreateMissionData(string uniqueId)
                {
                    foreach (MissionData missionData in CompletedMissions)
                    {
                        if (missionData.MissionId == uniqueId)
                            return missionData;
                    }
                    var data = new MissionData(uniqueId);
                    CompletedMissions.Add(data);
                    return data;
                }
            }
            
            [Serializable]
            public class MissionData
            {
                [SerializeField]
                private string _missionId;

                public string MissionId { get => _missionId; private set => _missionId = value; }

                public int spawnedPOWs;
                public int roomsWithNoPowSpawns;
                
                public MissionData(string missionId)
                {
                    MissionId = missionId;
                }
            }
            
            [Serializable]
            public class CharacterData
            {
                [SerializeField]
                private string _characterId;
                
                [SerializeField]
                private bool _wasAliveWhenBossDie;
                
                public string CharacterId { get => _characterId; private set => _characterId = value; }
                
                public bool WasAliveWhenBossDie { get => _wasAliveWhenBossDie; set => _wasAliveWhenBossDie = value; }
                
                public CharacterData(string characterId)
                {
                    CharacterId = characterId;
                }
            }
        }
    }
}
