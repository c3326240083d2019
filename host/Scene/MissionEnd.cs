using System.Collections;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>The host's stand-in for the tactic map's end of combat (not in this project): the mission is won or lost.</summary>
    public class MissionEnd : TransitionView
    {
        [SerializeField] private bool _victory;
        [SerializeField] private TacticMapFlowManager _flow;

        protected override IEnumerator GetRun() => _flow.EndMission(_victory);
    }
}
