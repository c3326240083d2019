/*
 * Aggregates player progress across a whole run made of several campaigns. That progress comes
 * from archived CampaignRunData.Data snapshots added by PushCompletedCampaignRun, plus the live
 * CampaignRunData asset for the campaign in progress. Most queries walk the archive first and then
 * consult the current campaign, counting it where it has reached the relevant state. Credit
 * queries reuse the current campaign's pricing overloads for archived runs. Serializing also
 * stores the post-true-ending region order taken from the narration structure, and loading or
 * clearing pushes that order back into it and notifies update listeners.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "FullRunData", menuName = "MetalSlug/PlayerRun/FullRunData")]
    class FullRunData : RentetorScriptableObject, ISaveable, IUpdateable<Action>
    {
        [SerializeField]
        private CampaignsTable _table;
        [SerializeField]
        private CampaignRunData _currentCampaign;
        
        [SerializeField]
        private MacroNarrationStructure _narrationStructure;

        [NonSerialized]
        private Data _data;
        
        private Action _onUpdateCallback;

        private Data SaveData => _data ??= new Data();
        
        internal CampaignRunData CurrentCampaign => _currentCampaign;
        
        /// <summary>
        /// Becomes true once _data is assigned, and that includes any method that reads through
        /// SaveData, such as PushCompletedCampaignRun or GetRegionCompletedCount.
        /// </summary>
        internal bool HasSave => _data != null;
        
        /// <summary>
        /// Stores the reference, so any later change to that Data object also shows in the archive.
        /// </summary>
        internal void PushCompletedCampaignRun(CampaignRunData.Data campaignRun)
        {
            SaveData.Campaigns.Add(campaignRun);
        }

        /// <summary>
        /// Example: two archived runs and a completed current campaign give 3. With no save this is
        /// 0, even when the current campaign is complete.
        /// </summary>
        internal int CompletedCampaignCount()
        {
            if(_data == null) 
                return 0;
            if (_currentCampaign.IsCampaignCompleted())
                return _data.Campaigns.Count + 1;
            return _data.Campaigns.Count;
        }

        /// <summary>
        /// An archive match gives its position in the list. A completed current campaign gets index
        /// Campaigns.Count, the slot it would take once pushed.
        /// </summary>
        internal bool TryGetCompletedIndex(string campaignId, out int index)
        {
            if (_data == null)
            {
                index = -1;
                return false;
            }

            for (int i = 0; i < _data.Campaigns.Count; i++)
            {
                if (_data.Campaigns[i].campaignId == campaignId )
                {
                    index = i;
                    return true;
                }
            }

            if (!_currentCampaign.IsCampaignCompleted())
            {
                index = -1;
                return false;
            }

            if (_currentCampaign.TryGetCampaign(out CampaignSheet sheet) && sheet.UniqueId == campaignId)
            {
                index = SaveData.Campaigns.Count;
                return true;
            }

            index = -1;
            return false;
        }

        /// <summary>
        /// Each archived run adds its last complete region index plus one, so a run whose region 0
        /// boss is alive adds 0, and an empty run adds nothing.
        /// </summary>
        internal int GetRegionCompletedCount()
        {
            int count = 0;
            
            foreach (CampaignRunData.Data campaign in SaveData.Campaigns)
            {
                if (campaign.TryGetLastCompleteRegion(out int regionIndex))
                    count += regionIndex+1;
            }

            if (_currentCampaign.IsCampaignCompleted())
                return count;

            // Example: regions 0 and 1 beaten give index 1, which becomes 2 if the current region
            // has a mission win. A -1 index is clamped so it never subtracts.
            if (_currentCampaign.TryGetLastRegionComplete(out int _lastCompleteIndex))
            {
                if (_currentCampaign.GetCurrentRegionMissionWinCount() > 0)
                    _lastCompleteIndex++;
                count += Mathf.Max(_lastCompleteIndex, 0);
            }
            
            return count;
        }

        /// <summary>
        /// Sheets are resolved through the table, with nulls and duplicates skipped. The current
        /// campaign's sheet is appended only when it is completed.
        /// </summary>
        internal void FillCompletedCampaigns(List<CampaignSheet> campaigns)
        {
            if (_data != null)
            {
                foreach (CampaignRunData.Data campaignData in _data.Campaigns)
                {
                    CampaignSheet sheet = _table.GetSheet(campaignData.campaignId);
                    campaigns.AddNotNullNoDuplicate(sheet);
                }
            }
            
            if (_currentCampaign.IsCampaignCompleted() && _currentCampaign.TryGetCampaign(out CampaignSheet sheetCampaign))
            {
                campaigns.AddNotNullNoDuplicate(sheetCampaign);
            }
        }

        internal void FillCompletedRegions(List<RegionSheet> completedRegions)
        {
            // A temporary pooled list that is released when the using block ends.
            using (PoolableList<CampaignSheet>.Pool(out List<CampaignSheet> campaigns))
            {
                FillCompletedCampaigns(campaigns);
                
                foreach (CampaignSheet campaign in campaigns)
                {
                    campaign.FillRegions(completedRegions);
                }
            }
            
            // A completed current campaign already had all its regions added through
            // FillCompletedCampaigns above.
            if (_currentCampaign.IsCampaignCompleted())
                return ;

            if (_currentCampaign.TryGetCampaign(out CampaignSheet currentCampaign) &&
                _currentCampaign.TryGetLastRegionComplete(out int lastComplete))
            {
                // Adds regions 0 through lastComplete inclusive; with lastComplete at -1 nothing
                // is added.
                for (int i = 0; i < lastComplete+1; i++)
                {
                    if (currentCampaign.TryGetRegion(i, out RegionSheet region))
                        completedRegions.AddNotNullNoDuplicate(region);
                }
            }
        }

        /// <summary>
        /// The caller owns the returned handle and must dispose it.
        /// </summary>
        internal PoolableList<string> PoolCompletedMissions(out List<string> completedMissions)
        {
            PoolableList<string> poolableList = PoolableList<string>.Pool(out completedMissions);

            FillCompletedMissions(completedMissions);

            return poolableList;
        }

        /// <summary>
        /// For each run, collects mission ids from regions 0 up to and including its current
        /// region, so missions in later stored regions are not gathered.
        /// </summary>
        internal void FillCompletedMissions(List<string> completedMissions)
        {
            if (_data != null)
            {
                foreach (CampaignRunData.Data campaignRun in _data.Campaigns)
                {
                    if(!campaignRun.TryGetCurrentRegion(out int regionIndex))
                        continue ;
                    for (int i = 0; i <= regionIndex; i++)
                    {
                        foreach (CampaignRunData.Data.MissionData mission in campaignRun.GetOrCreateRegionData(i)
                            .CompletedMissions)
                        {
                            completedMissions.AddNotNullNoDuplicate(mission.MissionId);
                        }
                    }
                }
            }

            // GetData does not create state, so a live campaign with no save contributes nothing.
            CampaignRunData.Data data = _currentCampaign.GetData();
            if(data != null && data.TryGetCurrentRegion(out int currentRegionIndex))
            {
                for (int i = 0; i <= currentRegionIndex; i++)
                {
                    foreach (CampaignRunData.Data.MissionData mission in data.GetOrCreateRegionData(i).CompletedMissions)
                    {
                        completedMissions.AddNotNullNoDuplicate(mission.MissionId);
                    }
                }
            }
        }

        /// <summary>
        /// Archived runs are summed here from region values without the difficulty table. The
        /// current campaign's share comes from its own GetTotalRewardCredits, which applies
        /// GetModifiedPrice.
        /// </summary>
        internal int GetTotalRewardCredits()
        {
            int credit = 0;
            foreach (CampaignRunData.Data campaign in SaveData.Campaigns)
            {
                using (_table.GetSheet(campaign.campaignId).PoolRegions(out var regions))
                {
                    int regionCount = regions.Count;
                    CampaignRunData.Data data = campaign;
                    for (int i = 0; i < regionCount; i++)
                    {
                        RegionSheet region = regions[i];
                        CampaignRunData.Data.RegionData regionData = data.GetOrCreateRegionData(i);
                        credit += regionData.MissionWinCount * region.CreditPerMission;
                        if (regionData.BossKill)
                            credit += region.CreditBossKill;
                    }
                }
            }
            return credit + _currentCampaign.GetTotalRewardCredits();
        }
        
        /// <summary>
        /// Each archived run is priced through the current campaign's overload, using its table and
        /// difficulty table, and then the live run is added. Counts and credits accumulate across
        /// all of them.
        /// </summary>
        internal int GetMissionRewardCredits(out int missionCompletedCount)
        {
            missionCompletedCount = 0;
            int credit = 0;
            foreach (CampaignRunData.Data campaign in SaveData.Campaigns)
            {
                credit += _currentCampaign.GetMissionRewardCredits(campaign, out int missionCompleteCount);
                missionCompletedCount += missionCompleteCount;
            }
            credit += _currentCampaign.GetMissionRewardCredits(out int totalMissionCompleteCount);
            missionCompletedCount += totalMissionCompleteCount;
            return credit;
        }
        
        internal int GetRegionRewardCredits(out int regionCompletedCount)
        {
            regionCompletedCount = 0;
            int credit = 0;
            foreach (CampaignRunData.Data campaign in SaveData.Campaigns)
            {
                credit += _currentCampaign.GetRegionRewardCredits(campaign, out int regionCompleteCount);
                regionCompletedCount += regionCompleteCount;
            }
            credit += _currentCampaign.GetRegionRewardCredits(out int totalRegionCompleteCount);
            regionCompletedCount += totalRegionCompleteCount;
            return credit;
        }

        /// <summary>
        /// Uses the same accumulation as CampaignRunData.FillTokenRewards for each archived run,
        /// then hands the dictionary to the current campaign to add its own tokens.
        /// </summary>
        internal Dictionary<string, int> FillTokenRewards(Dictionary<string, int> tokenPerCharacter)
        {
            foreach (CampaignRunData.Data campaign in SaveData.Campaigns)
            {
                using (_table.GetSheet(campaign.campaignId).PoolRegions(out List<RegionSheet> regions))
                {
                    int regionCount = regions.Count;
                    Data data = SaveData;
                    for (int i = 0; i < regionCount; i++)
                    {
                        CampaignRunData.Data.RegionData regionData = campaign.GetOrCreateRegionData(i);
                        if (!regionData.BossKill)
                            continue ;
                        RegionSheet region = regions[i];
                        foreach (CampaignRunData.Data.CharacterData characterData in regionData.Characters)
                        {
                            if (!characterData.WasAliveWhenBossDie)
                                continue;
                        
                            tokenPerCharacter.TryGetValue(characterData.CharacterId, out var tokenCount);
                        
                            tokenPerCharacter.SafeAddOrReplace(characterData.CharacterId, region.TokenBossKill + tokenCount);
                        }
                    }
                }
            }
            return _currentCampaign.FillTokenRewards(tokenPerCharacter);
        }
        
        internal bool GetWasAliveWhenBossDie(string characterId, int regionIndex)
        {
            if(!TryGetCharacterRegionData(characterId, regionIndex, out var characterData))
                return false;
            return characterData.WasAliveWhenBossDie;
        }
        
        /// <summary>
        /// regionIndex is global across the run: archived runs come in order, each spanning its
        /// sheet's RegionCount, and the current campaign follows. Example: with archived runs of 3
        /// and 4 regions, index 5 becomes region 2 of the second run, and index 8 becomes region 1
        /// of the current campaign.
        /// </summary>
        private bool TryGetRegionData(int regionIndex, out RegionSheet sheet, out CampaignRunData.Data.RegionData regionData)
        {
            int offset = 0;
            foreach (CampaignRunData.Data campaign in SaveData.Campaigns)
            {
                int index = regionIndex - offset;
                CampaignSheet campaignSheet = _table.GetSheet(campaign.campaignId);
                int gap = campaignSheet.RegionCount;
                if (index >= gap)
                {
                    offset += gap;
                    continue;
                }
                if (campaignSheet.TryGetRegion(index, out sheet))
                {
                    regionData = campaign.GetOrCreateRegionData(index);
                    return true;
                }
            }
            if (_currentCampaign.TryGetCampaign(out CampaignSheet current) && current.TryGetRegion(regionIndex - offset, out sheet))
            {
                // Offset now holds the total region count of the archived runs skipped, so the
                // remainder indexes into the live campaign.
                regionData = _currentCampaign.GetData().GetOrCreateRegionData(regionIndex - offset);
                return true;
            }
            sheet = null;
            regionData = null;
            return false;
        }

        /// <summary>
        /// A region that resolves always yields character data, created with a false flag when the
        /// character was not stored.
        /// </summary>
        private bool TryGetCharacterRegionData(string characterUniqueId, int regionIndex, out CampaignRunData.Data.CharacterData characterData)
        {
            if (!TryGetRegionData(regionIndex, out _, out CampaignRunData.Data.RegionData regionData))
            {
                characterData = null;
                return false;
            }

            characterData = regionData.GetOrCreateCharacterData(characterUniqueId);
            return true;
        }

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
        /// Empties the archive, and because no region order is left, RestoreNarrationSequence
        /// clears the post-true-ending sequence. The current campaign asset is left untouched.
        /// </summary>
        public void Clear()
        {
            _data = new Data();
            RestoreNarrationSequence();
            CallUpdateCallback();
        }

        public string Serialize()
        {
            // Captures the narration order into Data first, so it is written into the same JSON.
            SaveNarrationSequence();
            return JsonUtility.ToJson(SaveData);
        }

        public void Deserialize(string json)
        {
            _data = JsonUtility.FromJson<Data>(json);
            RestoreNarrationSequence();
            CallUpdateCallback();
        }

        /// <summary>
        /// Stores null when the post-true-ending condition fails or no sequence exists, which makes
        /// a later restore clear the sequence. Otherwise it rewrites the list with the unique ids
        /// of main's regions, in order.
        /// </summary>
        private void SaveNarrationSequence()
        {
            Data data = SaveData;
            if (!_narrationStructure.CheckPostTrueEndingCondition() ||
                !_narrationStructure.TryGetPostTrueEndingSequence(out var main, out _))
            {
                data.PostTrueEndingRegionSequence = null;
                return;
            }

            if (data.PostTrueEndingRegionSequence == null)
                data.PostTrueEndingRegionSequence = new RegionSequenceData();

            List<string> order = data.PostTrueEndingRegionSequence.RegionsOrder;
            order.Clear();

            using (PoolableList<RegionSheet>.Pool(out var regions))
            {
                main.FillRegions(regions);
                foreach (RegionSheet region in regions)
                {
                    order.Add(region.UniqueId);
                }
            }
        }

        /// <summary>
        /// Turns the saved region ids back into sheets through the table and hands them to the
        /// narration structure. A missing or empty order clears the sequence instead.
        /// </summary>
        private void RestoreNarrationSequence()
        {
            List<string> order = _data?.PostTrueEndingRegionSequence?.RegionsOrder;
            if (order.IsNullOrEmpty())
            {
                _narrationStructure.ClearPostTrueEndingSequence();
                return;
            }

            using (PoolableList<RegionSheet>.Pool(out var regions))
            {
                _table.Fill(order, regions);
                _narrationStructure.RestorePostTrueEndingSequence(regions);
            }
        }

        [Serializable]
        class Data
        {
            /// <summary>
            /// Starts as an empty list, so a fresh Data can be added to and walked without a null
            /// check.
            /// </summary>
            public List<CampaignRunData.Data> Campaigns  = new List<CampaignRunData.Data>();
            public RegionSequenceData PostTrueEndingRegionSequence;
        }

        [Serializable]
        class RegionSequenceData
        {
            [SerializeField]
            public List<string> RegionsOrder = new List<string>(4);
        }
    }
}
