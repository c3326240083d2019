using Rentetor.ValleLia.Pathfinding;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A unit's interaction with a prop of the map (a trampoline...): the unit, the prop's node, the map.</summary>
    public class InteractibleContext
    {
        public CharacterInstance User { get; }
        public Node SelectedNode { get; }
        public TacticMapGraph TacticMap { get; }

        public InteractibleContext(TacticMapGraph map, CharacterInstance user, Node node)
        {
            TacticMap = map;
            User = user;
            SelectedNode = node;
        }
    }
}
