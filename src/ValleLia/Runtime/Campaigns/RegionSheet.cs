/*
 * Holds a region's reward numbers, its outpost switch, its map layouts, the node configurations
 * those layouts share and its mission pools, chosen by how many times the boss was beaten. SLayout
 * pairs an entry node id with that layout's own node configurations; nodes every layout shares are
 * looked up on the region instead. Layouts are copied into caller lists, and mission lookups scan
 * the completion pools.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A region of a campaign, with the rewards its missions and its boss give, its map layouts and mission pools.</summary>
    [CreateAssetMenu(fileName = "RegionSheet", menuName = "ValleLia/Campaigns/RegionSheet")]
    public class RegionSheet : RentetorScriptableObject
    {
        /// <summary>A layout of the region's map: its entry node and the configurations of its nodes.</summary>
        [Serializable]
        public struct SLayout
        {
            [SerializeField] private string _entryId;
            [SerializeField] private List<SRegionNodeConfig> _nodes;

            /// <summary>
            /// Starts with no node list, so TryGetValue finds nothing for a layout built this way.
            /// </summary>
            public SLayout(string entryId)
            {
                _entryId = entryId;
                _nodes = null;
            }

            public string EntryId => _entryId;

            public bool TryGetValue(string nodeId, out SRegionNodeConfig config)
            {
                // The && skips TryFind when the list is null, so config must get its default
                // beforehand.
                config = default;
                return _nodes != null && _nodes.TryFind(n => n.NodeId == nodeId, out config);
            }
        }

        [Tooltip("The missions won in the region before its boss comes")]
        [SerializeField] private int _missionCountBeforeBoss = 2;
        [SerializeField] private int _creditPerMission;
        [SerializeField] private int _creditBossKill;
        [SerializeField] private int _tokenBossKill;
        [Tooltip("No outpost opens after the region's boss")]
        [SerializeField] private bool _skipOutpost;
        [SerializeField] private List<SLayout> _layouts = new List<SLayout>();
        [Tooltip("The configurations of the nodes that every layout shares")]
        [SerializeField] private List<SRegionNodeConfig> _sharedNodes = new List<SRegionNodeConfig>();
        [Tooltip("The region's missions by the number of times its boss was beaten (the last one beyond)")]
        [SerializeField] private List<MissionPool> _completionPools = new List<MissionPool>();
        public Sprite completedIcon;
        public Sprite uncompletedIcon;

        public string UniqueId => name;
        public int MissionCountBeforeBoss => _missionCountBeforeBoss;
        public int CreditPerMission => _creditPerMission;
        public int CreditBossKill => _creditBossKill;
        public int TokenBossKill => _tokenBossKill;
        public bool SkipOutpost => _skipOutpost;

        /// <summary>
        /// Adds copies of the struct values, so changes to the caller's list do not reach the
        /// asset.
        /// </summary>
        public void FillLayout(List<SLayout> layouts) => layouts.AddRange(_layouts);

        public bool TryGetSharedNodeConfig(string nodeId, out SRegionNodeConfig config) => _sharedNodes.TryFind(n => n.NodeId == nodeId, out config);

        /// <summary>
        /// Null pools are skipped; true when the pool for any completion count holds the mission.
        /// </summary>
        public bool ContainsMission(MissionSheet mission) => _completionPools.Exists(p => p.IsNotNull() && p.Contains(mission));

        public bool TryGetCompletionPool(int completionCount, out MissionPool pool)
        {
            // Counts past the last pool reuse the last one: with three pools, counts 2, 5 and 9
            // all pick index 2.
            pool = _completionPools.SafeGet(Mathf.Min(completionCount, _completionPools.Count - 1));
            return pool.IsNotNull();
        }
    }
}
