/*
 * Scriptable asset describing the shape of a full run. A run has several parallel ways and a final
 * campaign, and each holds one campaign sheet per level. The selection screens use it to decide
 * which sheets to offer for a given number of completed campaigns, where a sheet belongs and
 * whether it is final. Demo mode replaces all of this with a single demo campaign. It also turns
 * coins into credits through a ratio and a difficulty table.
 */
using System.Collections.Generic;
using System.Linq;

using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.PlayerRun.Narration;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    [CreateAssetMenu(fileName = "FullRunStructure", menuName = "MetalSlug/PlayerRun/FullRunStructure")]
    public class FullRunStructure : RentetorScriptableObject
    {
        /// <summary>
        /// Holds one campaign sheet per level, and a sheet's position in the list is its level.
        /// </summary>
        [System.Serializable]
        private class LeveledCampaignSheet
        {
            [SerializeField] public List<CampaignSheet> leveledCampaign = new List<CampaignSheet>();

            public bool Contains(CampaignSheet sheet)
                => leveledCampaign.Contains(sheet);

            /// <summary>
            /// IndexOf gives -1 for a sheet that is not listed, so the method returns false with
            /// level set to -1.
            /// </summary>
            public bool TryGetLevel(CampaignSheet sheet, out int level)
            {
                level = leveledCampaign.IndexOf(sheet);
                return level >= 0;
            }

            public CampaignSheet Get(int level)
                => leveledCampaign.SafeGet(level);
        }
        /// <summary>
        /// Way i of the run; its position here is the way index used by TryGetWayIndex and by the
        /// selector roots.
        /// </summary>
        [SerializeField] private List<LeveledCampaignSheet> _ways = default;
        [SerializeField] private LeveledCampaignSheet _final = default;
        [Space]
        [Tooltip("Coin/credit")]
        [SerializeField] private Values.FloatValueRef _coinToCreditConvertRatio = default;
        [SerializeField] private CreditsDifficultyTable _creditsDifficultyTable = default;
        [Space]
        [SerializeField] private DialogCondition _completedRegion1 = default;
        [SerializeField] private DialogCondition _completedRegion2 = default;
        [Space]
        [SerializeField] private Values.BoolValue _isDemo = default;
        [SerializeField] private CampaignSheet _demoCampaign = default;

        internal int GetWayCount => _ways.Count;

        /// <summary>
        /// Appends one sheet per open way at the given level, without clearing the list. In demo
        /// mode it appends only the demo campaign.
        /// </summary>
        internal void FillWays(List<CampaignSheet> ways, int level)
        {
            if (_isDemo.SafeGetValue())
            {
                ways.Add(_demoCampaign);
                return;
            }

            // Handle player progression
            int count = 1;
            if (_completedRegion1.IsValid)
            {
                count++;
                if (_completedRegion2.IsValid)
                {
                    count++;
                }
            }

            // Clamp with valid configurated ways
            count = Mathf.Min(count, _ways.Count);

            for (int i = 0; i < count; i++)
            {
                ways.Add(_ways[i].Get(level));
            }
        }

        /// <summary>
        /// The final list starts at level 1, so level 1 reads entry 0 and level 3 reads entry 2.
        /// </summary>
        internal CampaignSheet GetFinal(int level)
            => _final.Get(level - 1);

        /// <summary>
        /// In demo mode only the demo campaign counts as final, whatever the final list holds.
        /// </summary>
        internal bool IsFinal(CampaignSheet sheet)
        {
            if (_isDemo.SafeGetValue())
            {
                return sheet == _demoCampaign;
            }

            return _final.Contains(sheet);
        }

        /// <summary>
        /// The demo campaign is checked whether or not demo mode is on, and it maps to way 0, level
        /// 0. Otherwise the first way that lists the sheet wins. On failure, index is left at
        /// _ways.Count and level at -1.
        /// </summary>
        internal bool TryGetWayIndex(CampaignSheet sheet, out int index, out int level)
        {
            if (sheet == _demoCampaign)
            {
                index = 0;
                level = 0;
                return true;
            }

            for (index = 0; index < _ways.Count; index++)
            {
                if (_ways[index].TryGetLevel(sheet, out level))
                {
                    return true;
                }
            }
            level = -1;
            return false;
        }

        internal int ConvertCoinToCredit(int coin)
        {
            // Utilise Floor pour éviter d'arrondir à 1 crédit pour 1 coin avec un ratio de 0.5...
            int output = Mathf.FloorToInt(_coinToCreditConvertRatio * coin);

            // Apply difficulty bonus
            output = _creditsDifficultyTable.GetModifiedPrice(output);

            return output;
        }
    }
}
