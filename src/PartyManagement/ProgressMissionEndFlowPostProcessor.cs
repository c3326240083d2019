/*
 * Mission-end flow post-processor that adds no step of its own. PostProcess sets a null routine
 * and returns false in every case, so using it in a flow triggers no extra work.
 */
using System.Collections;
using Rentetor.Attributes.Drawers;
using Rentetor.Tools.FSM;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Values;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.TacticMap.Objectives;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "ProgressMissionEndFlowPostProcessor", 
        menuName = "MetalSlug/TacticMap/FlowPostProcess/ProgressMissionEndFlowPostProcessor")]
    public class ProgressMissionEndFlowPostProcessor : FlowPostProcessor
    {
        [SerializeField]
        private ObjectivesContextReference _objectives = null;
        [SerializeField]
        private FullRunData _fullRunData = null;

        protected override bool PostProcess(out IEnumerator postProcess)
        {
            // Both outputs are fixed, whatever the state of the mission.
            postProcess = null;
            return false;
        }
    }
}
