using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Pathfinding
{
    /// <summary>The node picked on the tactic map (a target, a destination...).</summary>
    [CreateAssetMenu(fileName = "NodeReference", menuName = "ValleLia/Pathfinding/NodeReference")]
    public class NodeReference : Reference<Node>
    {
    }
}
