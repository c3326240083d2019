using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>The objectives of the mission under way.</summary>
    [CreateAssetMenu(fileName = "ObjectivesContextReference", menuName = "ValleLia/TacticMap/ObjectivesContextReference")]
    public class ObjectivesContextReference : Reference<ObjectivesContext>
    { }
}
