using Rentetor.ValleLia.Pathfinding;
using System.Text;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The map's state as a bug report writes it: its entities and the history of its rooms' reveals.</summary>
    public partial class TacticMapGraph
    {
        /// <summary>A line per entity under the map: its name, its components and its tile.</summary>
        public void AppendEntitiesData(StringBuilder builder)
        {
            builder.AppendLine("Mission: " + (_mission != null ? _mission.name : "(none)"));
            foreach (Transform entity in transform)
            {
                builder.Append("- ").Append(entity.name).Append(':');
                foreach (MonoBehaviour component in entity.GetComponents<MonoBehaviour>()) builder.Append(' ').Append(component.GetType().Name);
                Node node = GetNodeByPosition(entity.position);
                builder.Append(" at ").Append(node != null ? node.Position.ToString() : entity.position.ToString()).AppendLine();
            }
        }

        /// <summary>A line per room revealed, in the order of the mission's path.</summary>
        public void AppendHistoryLogs(StringBuilder builder)
        {
            foreach (MissionPathEntry room in _rooms.Rooms)
            {
                builder.Append("Turn ").Append(room.turnOfReveal).Append(": room ").Append(room.roomId).Append(" of ").Append(room.poolId)
                    .AppendLine(room.removed ? " revealed (removed since)" : " revealed");
            }
        }
    }
}
