/*
 * Serialized settings for one node of a region's layout. Both readers check for a missing list
 * first and answer false or 0 instead of throwing, so a config with no lists set admits no mission
 * from its pools and gives every reward type a weight of 0.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A node's configuration in a region's layout: the pools its missions come from, the weight of each main reward type.</summary>
    [Serializable]
    public struct SRegionNodeConfig
    {
        [Serializable]
        public struct SRewardWeight
        {
            public MissionRewardType type;
            public int weight;
        }

        [SerializeField] private string _nodeId;
        [SerializeField] private List<MissionPool> _pools;
        [SerializeField] private List<SRewardWeight> _mainRewardWeights;

        public string NodeId => _nodeId;

        public bool HasPools => _pools.IsNotNullOrEmpty();

        /// <summary>
        /// Null pools in the list are skipped, and a null list answers false.
        /// </summary>
        public bool IsMissionInPools(MissionSheet mission) => _pools != null && _pools.Exists(p => p.IsNotNull() && p.Contains(mission));

        /// <summary>
        /// A type with no entry weighs 0. For example, with one entry of weight 3 for a type, that
        /// type gets 3 and every other type gets 0.
        /// </summary>
        public int GetMainRewardWeight(MissionRewardType type) => _mainRewardWeights != null && _mainRewardWeights.TryFind(w => w.type == type, out SRewardWeight found) ? found.weight : 0;
    }
}
