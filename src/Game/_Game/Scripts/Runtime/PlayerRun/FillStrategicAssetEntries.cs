/*
 * Chooses strategic asset reward candidates. It draws a requested number of random entries from
 * the available assets and writes them into the candidate list, unless a dialog unlock condition
 * reports that assets are still locked.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "FillStrategicAssetEntries.asset", menuName = "MetalSlug/PlayerRun/Rewards/FillStrategicAssetEntries")]
    internal class FillStrategicAssetEntries : RentetorScriptableObject
    {
        [SerializeField] private IntValueRef _maxAssetCount = null;
        [SerializeField] private SpecialActionProxyList _availableStrategicAssets = null;
        [SerializeField] private SpecialActionProxyList _candidateStrategicAssets = null;
        [SerializeField] private DialogCondition _unlockedStrategicAssets;
        public int MaxAssetCount => _maxAssetCount;

        /// <summary>
        /// The draws run while a RandomScope built from randomSeed is open, and the result replaces
        /// the candidate list's contents.
        /// </summary>
        public void Fill(int rewardCount, int randomSeed)
        {
            using (RandomScope scope = new RandomScope(randomSeed))
            {
                using (PoolableList<SpecialActionProxy>.Pool(out var list))
                {
                    Fill(list, rewardCount);
                    _candidateStrategicAssets.SafeSynchronize(list);
                }
            }
        }

        public void Fill(List<SpecialActionProxy> assets, int rewardCount)
        {
            // When the unlock condition exists and fails, the given list is left as it is; the
            // seeded overload then synchronizes an empty candidate list.
            if (_unlockedStrategicAssets.IsNotNull() && !_unlockedStrategicAssets.IsValid)
            {
                return;
            }

            using (_availableStrategicAssets.GetValue.Pool(out List<SpecialActionProxy> availableAssets))
            {
                // A rewardCount of 3 gives at most 3 entries; AddNotNullNoDuplicate drops nulls
                // and repeats, so fewer entries may result.
                for (int i = 0; i < rewardCount; i++)
                {
                    SpecialActionProxy element = availableAssets.PopRandom();
                    assets.AddNotNullNoDuplicate(element);
                }
            }
        }
    }
}
