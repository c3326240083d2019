/*
 * An asset holding one mission objective, shared through the generic Reference base type.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    [CreateAssetMenu(fileName = "MissionObjectiveReference", menuName = "ValleLia/Missions/MissionObjectiveReference")]
    public class MissionObjectiveReference : Reference<MissionObjective>
    {
    }
}
