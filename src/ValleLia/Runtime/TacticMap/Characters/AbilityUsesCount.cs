using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>
    /// What abilities were used during the current mission: the strategic assets spent.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityUsesCount", menuName = "ValleLia/TacticMap/AbilityUsesCount")]
    public class AbilityUsesCount : RentetorScriptableObject
    {
        private readonly List<SpecialActionProxy> _usedAssets = new List<SpecialActionProxy>();

        /// <summary>One entry per use.</summary>
        public List<SpecialActionProxy> UsedAssets => _usedAssets;

        public void UseStrategicAsset(SpecialActionProxy asset)
        {
            if (asset != null)
            {
                _usedAssets.Add(asset);
            }
        }

        public int StrategicAssetUsesCount(SpecialActionProxy asset)
        {
            return _usedAssets.FindAll(a => a == asset).Count;
        }

        public void Clear() => _usedAssets.Clear();

        public AbilityUsesCountData Save()
        {
            AbilityUsesCountData data = new AbilityUsesCountData();
            _usedAssets.ForEach(a => data.strategicAssets.Add(a.UniqueId));
            return data;
        }
    }
}
