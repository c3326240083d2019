/*
 * A flow post-processing step that builds one UI context per available special action and
 * publishes them to _contextsList. All the work happens during the PostProcess call, and no
 * coroutine is produced.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    [CreateAssetMenu(fileName = "FillMacroStrategicAssetList.flow.asset", menuName = "ValleLia/PlayerRun/FillMacroStrategicAssetList")] internal class FillMacroStrategicAssetList : FlowPostProcessor
    {
        [SerializeField]
        private SpecialActionProxyList _availableAssets;
        [SerializeField]
        private SpecialActionUiContextList _contextsList;

        protected override bool PostProcess(out IEnumerator postProcess)
        {
            postProcess = default;

            // The contexts are taken through Pool and released when the block ends, after
            // SafeSynchronize has written them back.
            using(_contextsList.GetValue.Pool(out List<SpecialActionUiContext> contexts)) {
                var assets      = _availableAssets.GetValue;
                int assetsCount = assets.Count;
                // Resizes contexts to the asset count: 3 assets leave exactly 3 contexts whatever
                // the previous count was.
                contexts.FreeOrGetCount(assetsCount);
                for(int index = 0; index < assetsCount; index++) {
                    // Owner is cleared so each context shows the bare action, with nothing left
                    // over from an earlier fill.
                    contexts[index].Owner = null;
                    contexts[index].SA    = assets[index];
                }

                _contextsList.SafeSynchronize(contexts);
                return false;
            }
        }
    }
}
