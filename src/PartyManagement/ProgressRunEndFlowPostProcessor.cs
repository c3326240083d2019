/*
 * End-of-run flow post-processor that reports the run outcome to the platform progress manager and
 * returns no routine. A valid victory condition reports completion, and every other case reports
 * failure.
 */
using System.Collections;
using Rentetor.Attributes.Drawers;
using Rentetor.Tools.FSM;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Values;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Missions;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "ProgressRunEndFlowPostProcessor", 
        menuName = "MetalSlug/PlayerRun/EndRun/FlowPostProcess/ProgressRunEndFlowPostProcessor")]
    public class ProgressRunEndFlowPostProcessor : FlowPostProcessor
    {
        [SerializeField]
        private VictoryEndRunCondition _victoryCondition = null;
    
        protected override bool PostProcess(out IEnumerator postProcess)
        {        
            // There is no third outcome: exactly one of RunCompleted or RunFailed is sent each
            // time this runs.
            if (_victoryCondition.IsValid())
            {
                Seaven.PlatformManager.Instance.GetProgressManager().RunCompleted();
            }
            else
            {
                Seaven.PlatformManager.Instance.GetProgressManager().RunFailed();
            }

            // The report is made synchronously before returning, so no coroutine is needed.
            postProcess = null;
            return false;
        }
    }
}
