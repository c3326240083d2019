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
            public bool narrative;
        }

        [Serializable]
        private class Data
        {
            public bool seeded;
            public int seed;
            public List<NodeData> nodes = new List<NodeData>();
            public List<string> visitedNodes = new List<string>();
        }

        [Tooltip("The run's map random, which seeds each campaign's map")]
        [SerializeField] private RandomThreadAsset _random;

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        public bool IsFirstNode => SaveData.visitedNodes.Count == 0;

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
                    rewards = new SMissionRewardsData(picked.mainReward, picked.secondaryReward),
                });
            }
        }

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
