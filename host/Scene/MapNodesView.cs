/*
 * Mirrors the mission controller's node list as one button line per node. Each LateUpdate asks the
 * controller for the nodes, rebuilds the buttons only when that list has changed, then rewrites
 * every line and sets whether its button responds. _entries and _nodes stay index-aligned, which
 * the per-line loop relies on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rentetor.ValleLia.StrategicMap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the map's node views (art in the game): a line per node built, with its mission, variant,
    /// rewards, flags and state, written each frame; clicking a node the player may pick (one holding a mission) selects it.
    /// </summary>
    public class MapNodesView : MonoBehaviour
    {
        [SerializeField] private MissionSelectionController _controller;

        private readonly List<StrategicMapNode> _nodes = new List<StrategicMapNode>();
        private readonly List<(Button button, TMP_Text text)> _entries = new List<(Button, TMP_Text)>();

        private void LateUpdate()
        {
            var nodes = new List<StrategicMapNode>();
            _controller.FillNodes(nodes);
            // Any change in membership or order rebuilds every button; otherwise the existing ones
            // are kept across frames.
            if (!nodes.SequenceEqual(_nodes))
            {
                foreach ((Button button, TMP_Text _) in _entries) Destroy(button.gameObject);
                _entries.Clear();
                foreach (StrategicMapNode node in nodes)
                {
                    var entry = new GameObject(node.UniqueId);
                    entry.transform.SetParent(transform, false);
                    var button = entry.AddComponent<Button>();
                    // Each foreach iteration has its own node variable, so every button selects
                    // the node it was built for.
                    button.onClick.AddListener(() => _controller.Select(node));
                    _entries.Add((button, entry.AddComponent<TextMeshProUGUI>()));
                }
                _nodes.Clear();
                _nodes.AddRange(nodes);
            }
            var picked = new SPickedMission();
            for (int i = 0; i < nodes.Count; i++)
            {
                StrategicMapNode node = nodes[i];
                node.GetMission(ref picked);
                var line = new StringBuilder(node.GetComponentInParent<MapRegion>().GetName()).Append(' ').Append(node.UniqueId).Append(": ");
                if (picked.IsEmpty) line.Append("(no mission)");
                else line.Append(picked.mission.UniqueId).Append(string.IsNullOrEmpty(picked.variantTag) ? "" : $" ({picked.variantTag})")
                    .Append(" - ").Append(picked.mainReward?.name ?? "no reward").Append(" + ").Append(picked.secondaryReward?.name ?? "no reward");
                if (node.IsEntry) line.Append(" [entry]");
                if (node.IsNarrative) line.Append(" [narrative]");
                // Visited wins over Selectable, and a node in neither state gets no mark.
                line.Append(node.HasState(EStrategicNodeState.Visited) ? " [visited]" : node.HasState(EStrategicNodeState.Selectable) ? " [open]" : "");
                // A node without a mission stays unclickable even when open: such a line reads
                // "(no mission) [open]" with its button disabled.
                _entries[i].button.interactable = !picked.IsEmpty && (node.HasState(EStrategicNodeState.Selectable) || node.HasState(EStrategicNodeState.Free));
                _entries[i].text.text = line.ToString();
            }
        }
    }
}
