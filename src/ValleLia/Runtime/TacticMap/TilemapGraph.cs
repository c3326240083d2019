using System.Collections.Generic;
using Rentetor.ValleLia.Pathfinding;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The tactic map's grid: a node per tile of the rooms revealed, found by its coordinates or by a world position.</summary>
    public class TilemapGraph : MonoBehaviour
    {
        [SerializeField] private Grid _grid;

        private readonly Dictionary<Vector3Int, Node> _nodes = new Dictionary<Vector3Int, Node>();

        /// <summary>Adds a node for each tile of <paramref name="bounds"/>, in order (a row after another).</summary>
        public void AddTiles(BoundsInt bounds, List<Node> added = null)
        {
            for (int y = 0; y < bounds.size.y; y++)
            for (int x = 0; x < bounds.size.x; x++)
            {
                var coordinates = new Vector3Int(bounds.position.x + x, bounds.position.y + y, 0);
                if (!_nodes.TryGetValue(coordinates, out Node node))
                {
                    Vector3 position = _grid != null ? _grid.GetCellCenterWorld(coordinates) : new Vector3(coordinates.x + 0.5f, coordinates.y + 0.5f, 0f);
                    _nodes.Add(coordinates, node = new Node(coordinates, position));
                }
                added?.Add(node);
            }
        }

        public Node GetNode(Vector3Int coordinates) => _nodes.TryGetValue(coordinates, out Node node) ? node : null;

        /// <summary>The node whose tile holds <paramref name="position"/>.</summary>
        public Node GetNode(Vector3 position)
        {
            foreach (Node node in _nodes.Values)
            {
                if (Mathf.Abs(node.Position.x - position.x) <= 0.5f && Mathf.Abs(node.Position.y - position.y) <= 0.5f) return node;
            }
            return null;
        }

        public void Clear() => _nodes.Clear();
    }
}
