using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>The campaign's strategic map: the seed its nodes are drawn from, the nodes built (their missions and rewards), the nodes visited so far, in order.</summary>
    [CreateAssetMenu(fileName = "StrategicMapContext", menuName = "ValleLia/StrategicMap/StrategicMapContext")]
    public class StrategicMapContext : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class NodeData
        {
            public string nodeId;
            public string missionId;
            public SMissionRewardsData rewards;
            public string variantTag;
            public bool narrative;
            public bool entry;
        }

        [Serializable]
        private class Data
        {
            public bool seeded;
            public int seed;
            public List<NodeData> nodes = new List<NodeData>();
            public List<string> visitedNodes = new List<string>();
            public int latestRegionIndex = -1;
            public bool latestIsBoss;
            public bool latestIsMiniboss;
            public bool latestIsNarrative;
            public SMissionRewardsData earned;
        }

        [Tooltip("The run's map random, which seeds each campaign's map")]
        [SerializeField] private RandomThreadAsset _random;
        [SerializeField] private MissionsTable _missions;

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        public bool IsFirstNode => SaveData.visitedNodes.Count == 0;

        /// <summary>The campaign's region of the node visited last (-1 before any).</summary>
        public int LatestNodeRegionIndex => SaveData.latestRegionIndex;

        public bool LatestNodeIsBoss => SaveData.latestIsBoss;
        public bool LatestNodeIsMiniBoss => SaveData.latestIsMiniboss;
        public bool LatestNodeIsNarrative => SaveData.latestIsNarrative;
        public int VisitedCount => SaveData.visitedNodes.Count;

        /// <summary>True when a node built holds one of <paramref name="missions"/>.</summary>
        public bool HasAnyMission(List<MissionSheet> missions) => SaveData.nodes.Exists(n => missions.Exists(m => m != null && m.UniqueId == n.missionId));

        /// <summary>The outpost after the boss's node is left: that node no longer opens it.</summary>
        public void AfterOutpost() => SaveData.latestIsBoss = false;

        public bool IsVisited(StrategicMapNode node) => SaveData.visitedNodes.Contains(node.UniqueId);

        /// <summary>Goes to a node the player may pick now (selectable, or freed by a tester); false for another.</summary>
        public bool GoTo(StrategicMapNode node)
        {
            if (!node.HasState(EStrategicNodeState.Selectable) && !node.HasState(EStrategicNodeState.Free)) return false;
            ForceGoTo(node);
            return true;
        }

        /// <summary>Goes to <paramref name="node"/> whatever its state: it becomes the latest node visited.</summary>
        public void ForceGoTo(StrategicMapNode node)
        {
            MapRegion region = node.GetComponentInParent<MapRegion>(true);
            SaveData.latestRegionIndex = region != null && region.campaign != null && region.campaign.TryGetRegionIndex(region.sheet, out int index) ? index : -1;
            SaveData.latestIsBoss = node.Type == EStrategicNodeType.Boss;
            SaveData.latestIsMiniboss = node.GetMission().Safe()?.IsMiniboss ?? false;
            SaveData.latestIsNarrative = node.IsNarrative;
            SaveData.visitedNodes.Add(node.UniqueId);
            node.SetState(EStrategicNodeState.Visited, true);
        }

        /// <summary>The seed of a mission's draws (its secondary objective...): the same for a mission on a map.</summary>
        public int MissionRandomSeed(MissionSheet mission) => Seed(mission.Safe()?.UniqueId);

        /// <summary>The seed of the draws made at the node visited last (its rewards...): the same each time for that node.</summary>
        public int CurrentNodeSeed => Seed(SaveData.visitedNodes.Count > 0 ? SaveData.visitedNodes[SaveData.visitedNodes.Count - 1] : null);

        private int Seed(string id)
        {
            int seed = GetRandomSeed();
            foreach (char c in id ?? string.Empty)
            {
                seed = unchecked(seed * 31 + c);
            }
            return seed;
        }

        /// <summary>Puts the map under another seed (its nodes are to be built again).</summary>
        public void OverrideRandomSeed(int seed)
        {
            SaveData.seed = seed;
            SaveData.seeded = true;
        }

        /// <summary>Forgets the nodes built (not those visited).</summary>
        public void ResetNodes() => SaveData.nodes.Clear();

        /// <summary>The seed of the map's nodes, drawn from the run's map random the first time.</summary>
        public int GetRandomSeed()
        {
            if (!SaveData.seeded)
            {
                SaveData.seed = _random.GetRandomSeed();
                SaveData.seeded = true;
            }
            return SaveData.seed;
        }

        /// <summary>Keeps the nodes built: their missions, rewards and narrative flags.</summary>
        public void SetNodes(List<StrategicMapNode> nodes)
        {
            SaveData.nodes.Clear();
            var picked = new SPickedMission();
            foreach (StrategicMapNode node in nodes)
            {
                node.GetMission(ref picked);
                SaveData.nodes.Add(new NodeData
                {
                    nodeId = node.UniqueId, missionId = picked.mission.Safe()?.UniqueId, narrative = node.IsNarrative,
                    rewards = new SMissionRewardsData(picked.mainReward, picked.secondaryReward), variantTag = picked.variantTag, entry = node.IsEntry,
                });
            }
        }

        /// <summary>Gives the nodes back the missions, rewards and flags kept for them (a node none are kept for stays as drawn).</summary>
        public void RestoreNodes(List<StrategicMapNode> nodes)
        {
            foreach (StrategicMapNode node in nodes)
            {
                NodeData data = SaveData.nodes.Find(n => n.nodeId == node.UniqueId);
                if (data == null) continue;
                var picked = new SPickedMission { mission = _missions.GetSheet(data.missionId), variantTag = data.variantTag };
                data.rewards.TryGetReward(picked.mission, out picked.mainReward);
                data.rewards.TryGetReward(picked.mission, out picked.secondaryReward, EMissionRewardCategory.Secondary);
                node.SetPickedMission(picked);
                node.SetIsNarrative(data.narrative);
                node.SetIsEntry(data.entry);
            }
        }

        /// <summary>Keeps the rewards the mission of the node visited last earned, until they are all given (none: nothing is left to give).</summary>
        public void SetEarnedRewards(MissionReward main, MissionReward secondary) => SaveData.earned = new SMissionRewardsData(main, secondary);

        /// <summary>The mission of the node visited last, and the rewards it earned that are left to give (null when none).</summary>
        public MissionSheet GetEarnedRewards(out MissionReward main, out MissionReward secondary)
        {
            string node = SaveData.visitedNodes.Count > 0 ? SaveData.visitedNodes[SaveData.visitedNodes.Count - 1] : null;
            MissionSheet mission = _missions.GetSheet(SaveData.nodes.Find(n => n.nodeId == node)?.missionId);
            SaveData.earned.TryGetReward(mission, out main);
            SaveData.earned.TryGetReward(mission, out secondary, EMissionRewardCategory.Secondary);
            return mission;
        }

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
