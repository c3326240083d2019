/*
 * Spawn step that places the next story mission on the region's map. Simulated spawns are skipped.
 * Before the unlock, the step only excludes the missions of unfinished sequences. After it, the
 * step picks a stage (post-true-ending, true-ending or main). It asks MacroNarrationStructure for
 * the mission matching this region, using completed regions and missions from the save. It then
 * forces that mission onto a node chosen through reward-weighted fallbacks and records the node as
 * narrative.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "NarrationSequenceMissionSpawnComputer", menuName = "MetalSlug/PlayerRun/Narration/NarrationSequenceMissionSpawnComputer")]
    public class NarrationSequenceMissionSpawnComputer : MissionSpawnRegionComputer
    {
        [SerializeField] private MissionVariantTagsTable _variantTable;
        [SerializeField] private MacroNarrationStructure _structure;
        [SerializeField] private FullRunData _fullrunSave;
        
        public override void Compute(RegionMissionSpawnContext context)
        {
            // Simulated spawns receive neither forced story missions nor exclusions.
            if (context.Context.SimulationSpawnContext != null)
                return;
            
            if (!_structure.CheckUnlockCondition())
            {
                ExcludesNotCompletedSequencesMissions(context);
                return;
            }
            
            MissionSheet mission;
            RegionSequenceSheet sequence;
            // The order of these checks sets precedence: post-true-ending first, then true-ending,
            // then main. Only the main branch adds exclusions, so missions of unfinished sequences
            // cannot show up at random.
            if (_structure.CheckPostTrueEndingCondition())
            {
                if (!TryGetPostTrueEndingSequence(context, out sequence, out mission))
                    return;
            }
            else if (_structure.CheckUnlockTrueEndingCondition())
            {
                if (!TryGetTrueEndingSequence(context, out sequence, out mission))
                    return;
            }
            else
            {   
                ExcludesNotCompletedSequencesMissions(context);
                if (!TryGetCurrentSequence(context, out sequence, out mission))
                    return;
            }
            
            ForceMissionSpawn(context, mission);
        }

        private void ExcludesNotCompletedSequencesMissions(RegionMissionSpawnContext context)
        {
            // The pooled list is valid only inside this block.
            using (PoolableList<MissionSheet>.Pool(out var pooledMissions))
            {
                _structure.FillExcludeMissions(pooledMissions);
                context.Context.PickedMissions.AddExcludes(pooledMissions);
            }
        }
        
        /// <summary>
        /// This helper and the two below each snapshot completed regions and mission ids from the
        /// save into pooled lists. They differ only in which structure query they call.
        /// </summary>
        private bool TryGetCurrentSequence(RegionMissionSpawnContext context, out RegionSequenceSheet sequenceSheet, out MissionSheet mission)
        {
            var region = context.Region.sheet;
            using (PoolableList<RegionSheet>.Pool(out var pooledCompletedRegions))
            using (PoolableList<string>.Pool(out var pooledCompletedMissions))
            {
                _fullrunSave.FillCompletedRegions(pooledCompletedRegions);
                _fullrunSave.FillCompletedMissions(pooledCompletedMissions);
                
                return _structure.TryGetCurrentSequence(pooledCompletedRegions, pooledCompletedMissions, region, out sequenceSheet, out mission);
            }
        }

        private bool TryGetTrueEndingSequence(RegionMissionSpawnContext context, out RegionSequenceSheet sequenceSheet, out MissionSheet mission)
        {
            var region = context.Region.sheet;
            using (PoolableList<RegionSheet>.Pool(out var pooledCompletedRegions))
            using (PoolableList<string>.Pool(out var pooledCompletedMissions))
            {
                _fullrunSave.FillCompletedRegions(pooledCompletedRegions);
                _fullrunSave.FillCompletedMissions(pooledCompletedMissions);

                return _structure.TryGetTrueEndingSequence(pooledCompletedRegions, pooledCompletedMissions, region,
                    out sequenceSheet, out mission);
            }
        }
        
        private bool TryGetPostTrueEndingSequence(RegionMissionSpawnContext context, out RegionSequenceSheet sequenceSheet, out MissionSheet mission)
        {
            var region = context.Region.sheet;
            using (PoolableList<RegionSheet>.Pool(out var pooledCompletedRegions))
            using (PoolableList<string>.Pool(out var pooledCompletedMissions))
            {
                _fullrunSave.FillCompletedRegions(pooledCompletedRegions);
                _fullrunSave.FillCompletedMissions(pooledCompletedMissions);

                return _structure.TryGetPostTrueEndingSequence(pooledCompletedRegions, pooledCompletedMissions, region,
                    out sequenceSheet, out mission);
            }
        }

        private void ForceMissionSpawn(RegionMissionSpawnContext context, MissionSheet mission)
        {
            var pickedMissionsContext = context.Context.PickedMissions;
            // A mission that is already picked anywhere in this spawn is left where it is.
            if (pickedMissionsContext.IsAlreadyPicked(mission, out var _))
                return;
            
            // Boss missions are placed only on boss nodes, and all other missions only on normal
            // nodes.
            var nodeType = mission.IsBossMission ? EStrategicNodeType.Boss : EStrategicNodeType.Normal;
            var randomContext = context.Context.Random;

            var narrationContext = context.GetOrCreateContext<NarrationMissionSpawnContext>();
            
            using (PoolableList<StrategicMapNode>.Pool(out var nodes))
            using (PoolableList<StrategicMapNode>.Pool(out var pickedNodesOfType))
            using (PoolableList<StrategicMapNode>.Pool(out var notPickedNodesOfType))
            using (PoolableList<StrategicMapNode>.Pool(out var notPickedWithoutOtherNarrativeNodes))
            using (mission.GetRewards().Pool(out var rewards))
            {
                context.FillNodes(nodes);
                // Fills three candidate tiers from the nodes of the matching type:
                // pickedNodesOfType gets every such node, notPickedNodesOfType gets those without
                // a picked mission, and the last list gets the free ones whose config pools
                // contain this mission.
                foreach (var node in nodes)
                {
                    if (context.GetNodeType(node) != nodeType) 
                        continue;
                    
                    var nodeConfig = context.GetNodeConfig(node);
                    pickedNodesOfType.Add(node);
                    
                    if(pickedMissionsContext.TryGetPickedMission(node, out _))
                        continue;

                    notPickedNodesOfType.Add(node);

                    if(nodeConfig.IsMissionInPools(mission))
                        notPickedWithoutOtherNarrativeNodes.Add(node);
                }

                // Each pass draws a random reward and removes it, then tries to find a node for
                // it. If no node is found, the next reward is tried. A failed reward draw ends the
                // method, and a mission with no rewards is never placed.
                while (!rewards.IsNullOrEmpty())
                {
                    if(!randomContext.TryRandom(rewards, out var mainReward, out var rewardIndex))
                        return;

                    rewards.RemoveAt(rewardIndex);

                    // Six fallbacks run in order. Each tier is tried first weighted by the node's
                    // weight for the reward type, then unweighted: free in-pool nodes, then free
                    // nodes of the type, then any node of the type. For example, with no free
                    // in-pool node, both draws on the first list fail and free nodes of the type
                    // are tried next.
                    if (!randomContext.TryRandom(notPickedWithoutOtherNarrativeNodes,
                            n => context.GetNodeConfig(n).GetMainRewardWeight(mainReward.RewardType),
                            out var missionNode, out var missionNodeIndex)
                        && !randomContext.TryRandom(notPickedWithoutOtherNarrativeNodes, out missionNode, out missionNodeIndex) 
                        && !randomContext.TryRandom(notPickedNodesOfType,
                            n => context.GetNodeConfig(n).GetMainRewardWeight(mainReward.RewardType),
                            out missionNode, out missionNodeIndex) 
                        && !randomContext.TryRandom(notPickedNodesOfType, out missionNode, out missionNodeIndex)
                        && !randomContext.TryRandom(pickedNodesOfType,
                            n => context.GetNodeConfig(n).GetMainRewardWeight(mainReward.RewardType),
                            out missionNode, out missionNodeIndex) 
                        && !randomContext.TryRandom(pickedNodesOfType, out missionNode, out missionNodeIndex))
                        continue;

                    // The node joins the narrative list, and an undo action is pushed only when
                    // AddUndo reports a change.
                    if (narrationContext.NarrativeNodes.AddUndo(missionNode, out var undoChange, true))
                        context.PushUndoAction(undoChange);
                    
                    pickedMissionsContext.PickMission(_variantTable, missionNode, mission);
                    return;
                }
            }
        }
    }
}
