using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>The mission's objectives and their status.</summary>
    [CreateAssetMenu(fileName = "ObjectivesContext", menuName = "ValleLia/TacticMap/ObjectivesContext")]
    public class ObjectivesContext : RentetorScriptableObject
    {
        [SerializeField] private MissionObjective _mainObjective;
        [SerializeField] private MissionObjective _secondaryObjective;
        [SerializeField] private EObjectiveStatus _secondaryStatus;

        public MissionObjective MainObjective => _mainObjective;
        public MissionObjective SecondaryObjective => _secondaryObjective;
        public EObjectiveStatus SecondaryStatus => _secondaryStatus;
    }
}
