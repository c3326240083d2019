using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun.StrategicMap;
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>Job 8: the strategic map of the selected campaign, its nodes built by the region computers; mission selection comes next.</summary>
    internal partial class Scene
    {
        /// <summary>The map scene: two regions of four nodes each (the entry, two mission nodes, the boss's node).</summary>
        private StateController BuildStrategicMap(StateController menu, TransitionView saveRun, TransitionView saveMeta, out TransitionView setUpCampaign)
        {
            GameContent c = Content;
            var map = AddState<ScreenState>("StrategicMap");
            Transform m = map.transform;
            var regions = new List<MapRegion>();
            for (int r = 1; r <= 2; r++)
            {
                var region = Node("Region" + r, m).Add<MapRegion>();
                var nodes = region.Get<List<StrategicMapNode>>("_nodes");
                foreach ((string id, EStrategicNodeType type) in new[] { ("A", EStrategicNodeType.Entry), ("B", EStrategicNodeType.Normal),
                             ("C", EStrategicNodeType.Normal), ("Boss", EStrategicNodeType.Boss) })
                    nodes.Add(Node(r + id, region.transform).Add<StrategicMapNode>().Set("_type", type));
                regions.Add(region);
            }
            var controller = Node("MissionSelection", m).Add<MissionSelectionController>().Set("_regions", regions)
                .Set("_regionComputers", c.RegionComputers).Set("_computers", c.MapComputers);
            setUpCampaign = Transition<SetUpCampaignTransition>("SetUpCampaign").Set("_currentCampaign", c.CurrentCampaign).Set("_controller", controller);

            // Until mission selection comes in: the campaign's name and its nodes.
            Text("Title", m, "Strategic map (mission selection comes next)");
            CampaignName(Node("Campaign", m).Add<CampaignSheetUI>().Set("_reference", c.CurrentCampaign).transform);
            Node("Nodes", m).Add<MapNodesView>().Set("_controller", controller);
            Activator<LButtonStateActivator>(Button("Back", m), menu, new TransitionView[] { saveRun, saveMeta });
            return map;
        }
    }
}
