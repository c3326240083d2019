/*
 * Handles a strategic asset after it is used: it records the use, then either drops the asset from
 * the available list once no uses remain or asks it to update.
 */
using System.Collections;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Decrease the number of uses left for the asset and remove it if it has none left.
    /// </summary>
    [CreateAssetMenu(fileName = "DecreaseStrategicAssetsUsesLeftPostProcessor",
        menuName = "MetalSlug/PlayerRun/TacticMap/DecreaseStrategicAssetsUsesLeftPostProcessor")]
    internal class DecreaseStrategicAssetsUsesLeftPostProcessor : SpecialActionPostProcessor
    {
        [SerializeField] private PartySaveData _saveData;
        [SerializeField] private SpecialActionProxyList _availableStrategicAssets;
        [SerializeField] private AbilityUsesCount _abilityUses;

        protected override bool PostProcess(SAContext context, out IEnumerator postProcess)
        {
            // The helper has no yield, so its work happens during this call, and postProcess ends
            // up null while true is still returned.
            postProcess = PostProcess(context);
            return true;

        }
        private IEnumerator PostProcess(SAContext context)
        {
            // The use is counted first, so the uses-left check below already includes it; e.g. one
            // use left becomes 0 and the asset is removed.
            _abilityUses.UseStrategicAsset(context.selectedSpecialAction);
            
            if (_saveData.GetStrategicAssetUsesLeft(context.selectedSpecialAction, _abilityUses) <= 0)
            {
                _availableStrategicAssets.Remove(context.selectedSpecialAction);
            }
            else
            {
                context.selectedSpecialAction.CallUpdate();
            }

            return null;
        }
    }
}
