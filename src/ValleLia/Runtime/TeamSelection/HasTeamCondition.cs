/*
 * An FSM condition that holds while the assigned TeamConfig has one member or more, checked again
 * on each IsValid call.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>Holds once the team has a member.</summary>
    [CreateAssetMenu(fileName = "HasTeamCondition", menuName = "ValleLia/TeamSelection/HasTeamCondition")]
    public class HasTeamCondition : FsmCondition
    {
        [SerializeField] private TeamConfig _team;

        public override bool IsValid() => _team.Count > 0;
    }
}
