using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Abilities;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>
    /// What abilities were used during the current mission: the strategic assets spent.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityUsesCount", menuName = "ValleLia/TacticMap/AbilityUsesCount")]
    public class AbilityUsesCount : RentetorScriptableObject
    {
        [Tooltip("The abilities that give the strategic assets: an asset is saved by its ability's id")]
        [SerializeField] private AbilitySpecialActionsTable _specialActions;

        private readonly List<SpecialActionProxy> _usedAssets = new List<SpecialActionProxy>();
        [NonSerialized] private Action _onUpdate;

        /// <summary>One entry per use.</summary>
        public List<SpecialActionProxy> UsedAssets => _usedAssets;

        public void UseStrategicAsset(SpecialActionProxy asset)
        {
            if (asset != null)
            {
                _usedAssets.Add(asset);
                _onUpdate?.Invoke();
            }
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }

        public int StrategicAssetUsesCount(SpecialActionProxy asset)
        {
            return _usedAssets.FindAll(a => a == asset).Count;
        }

        public void Clear() => _usedAssets.Clear();

        public void ClearStrategicAssets() => _usedAssets.Clear();

        /// <summary>The uses of a save: each asset found through its ability in <paramref name="abilities"/>.</summary>
        public void Restore(AbilityUsesCountData data, AbilitiesTable abilities, TacticMapGraph map, List<CharacterParty> parties)
        {
            _usedAssets.Clear();
            foreach (string id in data?.strategicAssets ?? new List<string>())
            {
                Ability ability = abilities.GetAbilityImmediate(id);
                if (ability != null && _specialActions.Safe()?.TryGetValue(ability, out SpecialActionProxy asset) == true) _usedAssets.Add(asset);
            }
        }

        public AbilityUsesCountData Save()
        {
            AbilityUsesCountData data = new AbilityUsesCountData();
            _usedAssets.ForEach(a => data.strategicAssets.Add(_specialActions.Safe()?.TryGetFirstKey(a, out Ability ability) == true ? ability.UniqueId : a.UniqueId));
            return data;
        }
    }
}
