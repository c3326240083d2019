using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>The status of the mission's objectives.</summary>
    [CreateAssetMenu(fileName = "ObjectivesContext", menuName = "ValleLia/TacticMap/ObjectivesContext")]
    public class ObjectivesContext : RentetorScriptableObject
    {
        [SerializeField] private EObjectiveStatus _secondaryStatus;

        public EObjectiveStatus SecondaryStatus => _secondaryStatus;
    }
}
