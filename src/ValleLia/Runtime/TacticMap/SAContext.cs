using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Pathfinding;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A special action being used: the action (a strategic asset...), its ability, its user, the map and what it is used on.</summary>
    public class SAContext
    {
        public SpecialActionProxy selectedSpecialAction;
        public Ability ability;
        public CharacterInstance user;
        public TacticMapGraph tacticMap;
        public Node targetNode;
        public VehicleInstance vehicleTarget;

        /// <summary>Where the action comes from: its user's node.</summary>
        public Node Origin => user != null ? user.CurrentNode : null;

        /// <summary>The unit on the node aimed at.</summary>
        public bool TryGetCharacterTarget(out CharacterInstance target)
        {
            target = null;
            if (tacticMap == null || targetNode == null) return false;
            target = System.Array.Find(tacticMap.GetComponentsInChildren<CharacterInstance>(), u => u.CurrentNode == targetNode);
            return target != null;
        }
    }
}
