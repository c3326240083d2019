/*
 * Fills a region's pickable missions from the completion pool that matches how many times the
 * region has been completed. The count comes from the simulation context when one is present, and
 * otherwise from the macro data's boss-kill count for the region's index in its campaign. When
 * neither the count nor a matching pool can be found, the picked missions are still set up, from
 * an empty list.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    [CreateAssetMenu(fileName = "CompleteRegionMissionPoolComputer.computer.asset",
        menuName = "MetalSlug/StrategicMap/Computers/CompleteRegionMissionPoolComputer")]
    internal class CompleteRegionMissionPoolComputer : MissionSpawnRegionComputer
    {
        [SerializeField] private MacroData _macro;

        public override void Compute(RegionMissionSpawnContext regionContext)
        {
            MissionSpawnContext context = regionContext.Context;
            MapRegion region = regionContext.Region;

            using (PoolableList<MissionSheet>.Pool(out List<MissionSheet> missions))
            {
                if (!TryGetCompletionCount(context, region, out int count))
                {
                    context.PickedMissions.SetupAvailables(missions);
                    return;
                }
                
                // Example: a count of 2 looks up the sheet's pool for 2 completions; a count with
                // no pool falls back to the empty list.
                if (!region.sheet.TryGetCompletionPool(count, out MissionPool completionPool))
                {
                    context.PickedMissions.SetupAvailables(missions);
                    return;
                }
               
                completionPool.FillMissions(missions);
                context.PickedMissions.SetupAvailables(missions);
            }
        }

        private bool TryGetCompletionCount(MissionSpawnContext context, MapRegion region, out int count)
        {
            CampaignSheet campaign = region.campaign;
            RegionSheet regionSheet = region.sheet;

            // Without a campaign, a region sheet, or that sheet's index in the campaign, no count
            // exists, so -1 is returned with false.
            if (campaign.IsNull() || regionSheet.IsNull() || !campaign.TryGetRegionIndex(regionSheet, out int index))
            {
                count = -1;
                return false;
            }

            // A simulation's own completion count takes precedence over stored macro data.
            if (context.SimulationSpawnContext.HasValue)
            {
                count = context.SimulationSpawnContext.Value.CompletionCount;
                return true;
            }

            count = _macro.GetCampaignRegionKillBoss(campaign.UniqueId, index);
            return true;
        }
    }
}
