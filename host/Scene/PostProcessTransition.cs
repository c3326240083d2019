using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>Runs flow post-processors in turn, as the game's flows run theirs (the end of a run's dialog conditions and progress report).</summary>
    public class PostProcessTransition : TransitionView
    {
        [SerializeField] private List<FlowPostProcessor> _postProcessors = new List<FlowPostProcessor>();

        protected override IEnumerator GetRun()
        {
            foreach (FlowPostProcessor postProcessor in _postProcessors)
            {
                if (postProcessor.GetPostProcess(out IEnumerator routine)) yield return routine;
            }
        }
    }
}
