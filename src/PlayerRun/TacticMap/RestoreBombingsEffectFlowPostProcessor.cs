/*
 * Restores the bombing effects of a resumed mission by handing the work entirely to the configured
 * BombingsFlowPostProcessor.
 */
using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "RestoreBombingsEffectFlowPostProcessor", menuName = "ValleLia/PlayerRun/TacticMap/RestoreBombingsEffectFlowPostProcessor")]
    internal class RestoreBombingsEffectFlowPostProcessor : FlowPostProcessor
    {
        [SerializeField]
        private BombingsFlowPostProcessor _postProcessor;
        
        /// <summary>
        /// Returns whatever Restore reports and passes its coroutine through unchanged.
        /// </summary>
        protected override bool PostProcess(out IEnumerator postProcess)
        {
            return _postProcessor.Restore(out postProcess);
        }
    }
}
