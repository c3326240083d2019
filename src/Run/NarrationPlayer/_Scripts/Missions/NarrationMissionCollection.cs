/*
 * Per-spawn context that records which strategic map nodes carry story missions. During node setup
 * it flags each recorded node as narrative, and on reset it forgets them.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.StrategicMap;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class NarrationMissionSpawnContext : IRegionMissionSpawnContext,
        ISpawnSetupNode<RegionMissionSpawnContext>, ISpawnReset<RegionMissionSpawnContext>
    {
        private List<StrategicMapNode> _narrativeNodes;
        /// <summary>
        /// The list is created lazily on first access, with capacity 4.
        /// </summary>
        public List<StrategicMapNode> NarrativeNodes => _narrativeNodes ?? (_narrativeNodes = new List<StrategicMapNode>(4));

        public void SetupNodes(RegionMissionSpawnContext context)
        {
            foreach (var node in NarrativeNodes) 
                node.SetIsNarrative(true);
        }

        /// <summary>
        /// The null-conditional call makes a reset before any access do nothing.
        /// </summary>
        public void Reset(RegionMissionSpawnContext context) => _narrativeNodes?.Clear();
    }
}
