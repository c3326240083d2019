using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Missions;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>
    /// The missions picked for the map's nodes while it is spawned, with their rewards: the region's available missions,
    /// those left out, and the reward overrides, drawn with the spawn's seeded random.
    /// </summary>
    public class PickedMissions
    {
        private readonly System.Random _random;
        private readonly List<StrategicMapNode> _nodes = new List<StrategicMapNode>();
        private readonly Dictionary<StrategicMapNode, SPickedMission> _picked = new Dictionary<StrategicMapNode, SPickedMission>();
        private readonly List<MissionSheet> _availables = new List<MissionSheet>();
        private readonly List<MissionSheet> _excludes = new List<MissionSheet>();

        public PickedMissions(System.Random random) => _random = random;

        public void SetupAvailables(List<MissionSheet> missions)
        {
            _availables.Clear();
            _availables.AddRange(missions);
        }

        public void AddExcludes(List<MissionSheet> missions) => _excludes.AddRangeNotNullNoDuplicate(missions);

        public bool TryGetPickedMission(StrategicMapNode node, out SPickedMission picked) => _picked.TryGetValue(node, out picked);

        public bool IsAlreadyPicked(MissionSheet mission, out StrategicMapNode node)
        {
            return _nodes.TryFind(n => _picked[n].mission == mission, out node);
        }

        /// <summary>Places the mission on the node, with a main and a secondary reward and a variant drawn among its own.</summary>
        public void PickMission(MissionVariantTagsTable variants, StrategicMapNode node, MissionSheet mission)
        {
            var picked = new SPickedMission { mission = mission };
            _random.TryRandom(mission.GetRewards(), out picked.mainReward, out _);
            _random.TryRandom(mission.GetSecondaryRewards(), out picked.secondaryReward, out _);
            using (PoolableList<string>.Pool(out List<string> tags))
            {
                variants.Safe()?.FillTags(mission, tags);
                _random.TryRandom(tags, out picked.variantTag, out _);
            }
            if (!_picked.ContainsKey(node)) _nodes.Add(node);
            _picked[node] = picked;
        }

        /// <summary>Gives each of the region's nodes still free an available mission of its pools, not left out nor placed yet (a boss mission on the boss node).</summary>
        internal void SpawnMissions(RegionMissionSpawnContext region, MissionVariantTagsTable variants)
        {
            using (PoolableList<StrategicMapNode>.Pool(out List<StrategicMapNode> nodes))
            using (PoolableList<MissionSheet>.Pool(out List<MissionSheet> candidates))
            {
                region.FillNodes(nodes);
                foreach (StrategicMapNode node in nodes)
                {
                    if (_picked.ContainsKey(node)) continue;
                    bool boss = region.GetNodeType(node) == EStrategicNodeType.Boss;
                    SRegionNodeConfig config = region.GetNodeConfig(node);
                    candidates.Clear();
                    candidates.AddRange(_availables.FindAll(m => m.IsBossMission == boss && !_excludes.Contains(m) && !IsAlreadyPicked(m, out _)
                                                                 && (!config.HasPools || config.IsMissionInPools(m))));
                    if (_random.TryRandom(candidates, out MissionSheet mission, out _)) PickMission(variants, node, mission);
                }
            }
        }

        /// <summary>Gives <paramref name="fallback"/> instead of <paramref name="reward"/> wherever it was drawn.</summary>
        public void OverrideReward(MissionReward reward, MissionReward fallback)
        {
            Change(p =>
            {
                if (p.mainReward == reward) p.mainReward = fallback;
                if (p.secondaryReward == reward) p.secondaryReward = fallback;
                return p;
            });
        }

        /// <summary>Where the secondary reward is of the main reward's type <paramref name="type"/>, gives <paramref name="secondary"/> instead.</summary>
        public void SecondaryRewardFallback(MissionRewardType type, MissionReward secondary)
        {
            Change(p =>
            {
                if (p.mainReward.IsNotNull() && p.mainReward.RewardType == type && p.secondaryReward.IsNotNull() && p.secondaryReward.RewardType == type)
                    p.secondaryReward = secondary;
                return p;
            });
        }

        /// <summary>Places the picked missions on their nodes.</summary>
        internal void Apply()
        {
            foreach (StrategicMapNode node in _nodes) node.SetPickedMission(_picked[node]);
        }

        private void Change(System.Func<SPickedMission, SPickedMission> change)
        {
            foreach (StrategicMapNode node in _nodes) _picked[node] = change(_picked[node]);
        }
    }
}
