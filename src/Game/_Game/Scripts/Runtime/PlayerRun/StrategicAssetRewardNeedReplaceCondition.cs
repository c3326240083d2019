/*
 * FSM condition that is true when a strategic asset has been selected and the party already holds
 * at least the maximum allowed asset count. For example, 4 held with a maximum of 4 gives true,
 * while 3 held gives false.
 */
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "StrategicAssetRewardNeedReplaceCondition.condition.asset", menuName = "MetalSlug/PlayerRun/Reward/StrategicAsset/StrategicAssetRewardNeedReplaceCondition")]
    internal class StrategicAssetRewardNeedReplaceCondition : FsmCondition
    {
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private FillStrategicAssetEntries _fillEntries;
        [SerializeField] private SpecialActionProxyReference _selectedStragegicAsset;
        public override bool IsValid()
        {
            // No selection means there is nothing to place, so no replacement is needed.
            if(_selectedStragegicAsset.SafeGetObject() == null)
            {
                return false;
            }
            int strategicAssetCount = _playerParty.GetStrategicAssetCount();
            int maxCount = _fillEntries.MaxAssetCount;
            return strategicAssetCount >= maxCount;
        }
    }
}
