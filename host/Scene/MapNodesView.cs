using System.Collections.Generic;
using System.Text;
using Rentetor.ValleLia.StrategicMap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the map's node views (art in the game): a line per node built, with its mission, variant,
    /// rewards, flags and state, written when the map shows; clicking a node the player may pick selects it.
    /// </summary>
    public class MapNodesView : MonoBehaviour
    {
        [SerializeField] private MissionSelectionController _controller;

        private void OnEnable()
        {
            foreach (Transform child in transform) Destroy(child.gameObject);
            var nodes = new List<StrategicMapNode>();
            _controller.FillNodes(nodes);
            var picked = new SPickedMission();
            foreach (StrategicMapNode node in nodes)
            {
                node.GetMission(ref picked);
                var line = new StringBuilder(node.GetComponentInParent<MapRegion>().GetName()).Append(' ').Append(node.UniqueId).Append(": ");
                if (picked.IsEmpty) line.Append("(no mission)");
                else line.Append(picked.mission.UniqueId).Append(string.IsNullOrEmpty(picked.variantTag) ? "" : $" ({picked.variantTag})")
                    .Append(" - ").Append(picked.mainReward?.name ?? "no reward").Append(" + ").Append(picked.secondaryReward?.name ?? "no reward");
                if (node.IsEntry) line.Append(" [entry]");
                if (node.IsNarrative) line.Append(" [narrative]");
                line.Append(node.HasState(EStrategicNodeState.Visited) ? " [visited]" : node.HasState(EStrategicNodeState.Selectable) ? " [open]" : "");
                var entry = new GameObject(node.UniqueId);
                entry.transform.SetParent(transform, false);
                var button = entry.AddComponent<Button>();
                button.interactable = node.HasState(EStrategicNodeState.Selectable) || node.HasState(EStrategicNodeState.Free);
                button.onClick.AddListener(() => _controller.Select(node));
                var text = entry.AddComponent<TextMeshProUGUI>();
                text.text = line.ToString();
            }
        }
    }
}
