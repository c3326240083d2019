/*
 * Holds the layout chosen for one region and answers per-node questions from it. A node's config
 * comes from the layout first and from the sheet's shared configs second. A node's type is Entry
 * if it is the layout's entry node, or if it is already typed Entry and the layout has no entry
 * id; otherwise it is None. Reset captures the region's sheet and clears the layout, and
 * SetupNodes hands the layout to the region.
 */
using System;
using Rentetor.Tools;

namespace Rentetor.ValleLia.StrategicMap
{
    using Campaigns;
    using PlayerRun;

    internal class RegionLayoutContext : IRegionMissionSpawnContext, IUndoableAction, INodeDataProvider<SRegionNodeConfig>, INodeDataProvider<EStrategicNodeType>, ISpawnSetupNode<RegionMissionSpawnContext>, ISpawnReset<RegionMissionSpawnContext>
    {
        internal RegionSheet.SLayout layout { get; set; }
        private RegionSheet regionSheet { get; set; }

        public bool TryGetData(StrategicMapNode node, out SRegionNodeConfig config)
        {
            string nodeId = node?.UniqueId;

            // regionSheet is only set in Reset, so Reset must run before this lookup can fall back
            // to shared configs.
            return layout.TryGetValue(nodeId, out config) || regionSheet.TryGetSharedNodeConfig(nodeId, out config);
        }

        /// <summary>
        /// Always returns true, so None is a real answer rather than a missing value. For example,
        /// with EntryId "A", node "A" is Entry and node "B" is None.
        /// </summary>
        public bool TryGetData(StrategicMapNode node, out EStrategicNodeType nodeType)
        {
            string nodeId     = node?.UniqueId;
            var    entryPoint = layout.EntryId;

            if (entryPoint == nodeId)
            {
                nodeType = EStrategicNodeType.Entry;
                return true;
            }

            if (entryPoint.IsNullOrEmpty() && node.Type == EStrategicNodeType.Entry)
            {
                nodeType = EStrategicNodeType.Entry;
                return true;
            }

            nodeType = EStrategicNodeType.None;
            return true;
        }

        public bool Undo()
        {
            // Only the layout is cleared; regionSheet is kept, so shared configs stay available.
            layout = default;
            return true;
        }

        public void SetupNodes(RegionMissionSpawnContext context)
        {
            context.Region.SetupLayout(layout);
        }

        public void Reset(RegionMissionSpawnContext context)
        {
            regionSheet = context?.Region?.sheet;
            layout      = default;
        }
    }
}
