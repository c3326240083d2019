using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>
    /// Builds the strategic map of the campaign: each map region shows a region of the campaign, in order; its computers
    /// run in turn (layout, mission pool, narrative mission...), then its free nodes get missions; the map's computers run
    /// last (reward overrides). Drawn from the map's saved seed, so that the same seed builds the same nodes; a map kept in
    /// the save comes back as it was.
    /// </summary>
    public class MissionSelectionController : MonoBehaviour
    {
        [SerializeField] private StrategicMapContext _context;
        [SerializeField] private MissionVariantTagsTable _variantTable;
        [SerializeField] private List<MapRegion> _regions = new List<MapRegion>();
        [SerializeField] private List<MissionSpawnRegionComputer> _regionComputers = new List<MissionSpawnRegionComputer>();
        [SerializeField] private List<MissionSpawnComputer> _computers = new List<MissionSpawnComputer>();
        [Header("Selection")]
        [SerializeField] private CampaignRunData _runData;
        [SerializeField] private MacroData _macro;
        [SerializeField] private IsRegionBossTriggeredCondition _bossTriggered;
        [SerializeField] private MissionSheetReference _selectedMission;
        [SerializeField] private MissionRewardReference _selectedMainReward;
        [SerializeField] private MissionRewardReference _selectedSecondaryReward;
        [SerializeField] private PublicStateActivator _preview;

        private CampaignSheet _campaign;

        public void SetUpCampaign(CampaignSheet campaign)
        {
            _campaign = campaign;
            SetUpNodes();
        }

        /// <summary>
        /// Builds the nodes of the campaign set up (with none, the nodes are left free); the regions the run has reached keep the
        /// nodes the map's context holds for them, and it keeps theirs: a region's nodes are drawn for good once the run reaches it.
        /// </summary>
        public void SetUpNodes()
        {
            var context = new MissionSpawnContext(_context.GetRandomSeed());
            using (PoolableList<RegionSheet>.Pool(out List<RegionSheet> sheets))
            {
                _campaign.Safe()?.FillRegions(sheets);
                for (int i = 0; i < _regions.Count; i++)
                {
                    MapRegion region = _regions[i];
                    region.campaign = _campaign;
                    region.sheet = sheets.SafeGet(i);
                    region.gameObject.SetActive(region.sheet.IsNotNull());
                    SetUpRegion(context, region);
                }
            }
            foreach (MissionSpawnComputer computer in _computers)
            {
                computer.Run(context);
            }
            context.PickedMissions.Apply();
            using (PoolableList<StrategicMapNode>.Pool(out List<StrategicMapNode> nodes))
            {
                for (int i = 0; i <= CurrentRegionIndex && i < _regions.Count; i++) _regions[i].FillNodes(nodes);
                _context.RestoreNodes(nodes);
                _context.SetNodes(nodes);
            }
            RefreshStates();
        }

        /// <summary>
        /// Goes to a node the player picked (one of the current region's not visited yet; its boss's once the boss is due,
        /// counted in the campaign's stats) and previews its mission with its rewards; false for another node.
        /// </summary>
        public bool Select(StrategicMapNode node)
        {
            if (!_context.GoTo(node)) return false;
            if (_context.LatestNodeIsBoss) _macro.IncrementCampaignRegionBossVisited(_runData.GetCampaignId(), _context.LatestNodeRegionIndex);
            var picked = new SPickedMission();
            node.GetMission(ref picked);
            _selectedMission.SetObject(picked.mission);
            _selectedMainReward.SafeSetObject(picked.mainReward);
            _selectedSecondaryReward.SafeSetObject(picked.secondaryReward);
            RefreshStates();
            _preview.RequestNextState();
            return true;
        }

        /// <summary>
        /// Frees the nodes of the current region not visited yet (its missions, or its boss once due), the player may pick
        /// them; locks the others (a tester's unblocking lasts until then).
        /// </summary>
        private void RefreshStates()
        {
            int current = CurrentRegionIndex;
            bool bossDue = _bossTriggered.IsValid();
            using (PoolableList<StrategicMapNode>.Pool(out var nodes))
            {
                for (int i = 0; i < _regions.Count; i++)
                {
                    nodes.Clear();
                    _regions[i].FillNodes(nodes);
                    foreach (StrategicMapNode node in nodes)
                    {
                        bool visited = _context.IsVisited(node);
                        bool selectable = i == current && !visited && node.GetMission().IsNotNull() && (node.Type == EStrategicNodeType.Boss) == bossDue;
                        node.SetState(EStrategicNodeState.Visited, visited);
                        node.SetState(EStrategicNodeState.Selectable, selectable);
                        node.SetState(EStrategicNodeState.Free, selectable);
                        node.SetState(EStrategicNodeState.Locked, !selectable);
                    }
                }
            }
        }

        /// <summary>The campaign's region the run is in (-1 with none).</summary>
        private int CurrentRegionIndex => _runData.TryGetCurrentRegion(out RegionSheet sheet) && _campaign.IsNotNull() && _campaign.TryGetRegionIndex(sheet, out int index) ? index : -1;

        private void OnEnable()
        {
            if (_campaign.IsNotNull()) RefreshStates();
        }

        public void FillNodes(List<StrategicMapNode> nodes)
        {
            foreach (MapRegion region in _regions)
            {
                if (region.sheet.IsNotNull()) region.FillNodes(nodes);
            }
        }

        private void SetUpRegion(MissionSpawnContext context, MapRegion region)
        {
            using (PoolableList<StrategicMapNode>.Pool(out List<StrategicMapNode> nodes))
            {
                region.FillNodes(nodes);
                foreach (StrategicMapNode node in nodes)
                {
                    node.SetPickedMission(default);
                    node.SetIsNarrative(false);
                }
            }
            if (region.sheet.IsNull()) return;

            var regionContext = new RegionMissionSpawnContext(context, region);
            foreach (MissionSpawnRegionComputer computer in _regionComputers)
            {
                if (regionContext.Failed) break;
                computer.Compute(regionContext);
            }
            regionContext.SetupNodes();
            context.PickedMissions.SpawnMissions(regionContext, _variantTable);
        }
    }
}
