using Rentetor.Tools.References;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>The objectives of the mission under way.</summary>
    [CreateAssetMenu(fileName = "ObjectivesContextReference", menuName = "ValleLia/TacticMap/ObjectivesContextReference")]
    public class ObjectivesContextReference : Reference<ObjectivesContext>
    {
        /// <summary>A tester's mission result: <paramref name="sheet"/>'s objectives with the statuses given.</summary>
        public void AdminResetObjectiveContext(MissionSheet sheet, EObjectiveStatus main, EObjectiveStatus secondary)
            => Object.AdminResetObjectiveContext(sheet, main, secondary);
    }
}
