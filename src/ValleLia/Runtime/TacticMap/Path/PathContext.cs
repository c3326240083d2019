using Rentetor.ValleLia.Pathfinding;

namespace Rentetor.ValleLia.TacticMap.Path
{
    /// <summary>A unit's move on the tactic map: the unit, the node it went to, the map.</summary>
    public class PathContext
    {
        public CharacterInstance Unit { get; }
        public Node Target { get; }
        public TacticMapGraph Graph { get; }

        public PathContext(TacticMapGraph graph, CharacterInstance unit, Node target)
        {
            Graph = graph;
            Unit = unit;
            Target = target;
        }
    }
}
