using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A region of the strategic map: its nodes, and the campaign's region it shows.</summary>
    public class MapRegion : MonoBehaviour
    {
        [SerializeField] private List<StrategicMapNode> _nodes = new List<StrategicMapNode>();

        [NonSerialized] public CampaignSheet campaign;
        [NonSerialized] public RegionSheet sheet;

        public string GetName() => sheet.IsNotNull() ? sheet.UniqueId : name;

        public void FillNodes(List<StrategicMapNode> nodes) => nodes.AddRange(_nodes);

        public bool TryGetNodeOfType(EStrategicNodeType type, out StrategicMapNode node) => _nodes.TryFind(n => n.Type == type, out node);

        /// <summary>The mission on the region's boss node.</summary>
        public MissionSheet BossMission() => TryGetNodeOfType(EStrategicNodeType.Boss, out StrategicMapNode node) ? node.GetMission() : null;

        /// <summary>Marks the layout's entry node (with no entry set, the node typed Entry).</summary>
        public void SetupLayout(RegionSheet.SLayout layout)
        {
            foreach (StrategicMapNode node in _nodes)
            {
                node.SetIsEntry(layout.EntryId.IsNullOrEmpty() ? node.Type == EStrategicNodeType.Entry : node.UniqueId == layout.EntryId);
            }
        }
    }
}
