/*
 * A scriptable computer that picks the layout a region uses during mission spawning and stores it
 * in the region's RegionLayoutContext. It pushes that context as an undo action, then copies the
 * sheet's layouts into a pooled list. If the sheet has no layouts, it adds a default layout rooted
 * at an Entry node, or else at a None-typed node. A random pick through the shared context random
 * happens only when there are two or more layouts. Problems are reported through
 * regionContext.Fail.
 */
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;

namespace Rentetor.ValleLia.StrategicMap
{
    using Campaigns;
    using PlayerRun;

    [CreateAssetMenu(fileName = "RegionLayoutComputer.computer.asset", menuName = "MetalSlug/StrategicMap/Computers/" + nameof(RegionLayoutComputer))]
    internal class RegionLayoutComputer : MissionSpawnRegionComputer
    {
        public override void Compute(RegionMissionSpawnContext regionContext)
        {
            var context = regionContext.Context;
            var region = regionContext.Region;
            var sheet = region.sheet;

            // A region without a sheet is left unchanged, and no layout context is created or
            // pushed.
            if (sheet.IsNull())
            {
                return;
            }

            var layoutContext = regionContext.GetOrCreateContext<RegionLayoutContext>();

            // The context is pushed before any layout is assigned, so an undo also covers the
            // failure paths below.
            regionContext.PushUndoAction(layoutContext);
            using var _ = PoolableList<RegionSheet.SLayout>.Pool(out var layouts);

            sheet.FillLayout(layouts);

            if (layouts.Count < 1)
            {
                // The default layout needs a root node: an Entry node is tried first, then a
                // None-typed node.
                if (!region.TryGetNodeOfType(EStrategicNodeType.Entry, out var rootNode) && !region.TryGetNodeOfType(EStrategicNodeType.None, out rootNode))
                {
                    regionContext.Fail($"Can't found any valid node for entry point in the region {region.GetName()}", this);
                    return;
                }

                // First add a default configuration of the layout
                layouts.Add(new RegionSheet.SLayout(rootNode.UniqueId));
            }

            // A single layout is used as it is, without drawing from the context random.
            if (layouts.Count < 2)
            {
                layoutContext.layout = layouts.First();
                return;
            }

            if (!context.Random.TryRandom(layouts, out var configLayout, out var _))
            {
                // The message lists the candidate entry ids joined with ";".
                regionContext.Fail($"Fail to random pick layout in the region  {region.GetName()} {layouts.Select(l => l.EntryId).Join(";")}", this);
                return;
            }

            Debug.Log("Pick RegionLayout : " + configLayout.EntryId, this);
            // Store the layout
            layoutContext.layout = configLayout;
        }
    }
}
