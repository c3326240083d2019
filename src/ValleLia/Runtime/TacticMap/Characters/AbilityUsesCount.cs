/*
 * Tracks two things during a mission. Spent strategic assets are kept one entry per use, so a
 * count comes from repeated entries. Ability uses are stamped with the unit's id and the flow's
 * current turn. Per-turn queries compare the stored turn with _flow.Turns when asked, so older
 * entries stop matching without being removed. Only the assets are saved, each as the id of the
 * ability that maps to it in _specialActions; Restore maps those ids back to assets and leaves the
 * per-turn uses untouched.
 */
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

        [SerializeField] private Flow.TacticMapFlowManager _flow;
        private readonly List<SpecialActionProxy> _usedAssets = new List<SpecialActionProxy>();
        /// <summary>
        /// The unit is kept by UniqueId, so two units of one character stay apart through their
        /// number suffix.
        /// </summary>
        private readonly List<(string unit, Ability ability, SpecialActionProxy action, int turn)> _uses = new List<(string, Ability, SpecialActionProxy, int)>();
        [NonSerialized] private Action _onUpdate;

        /// <summary>One entry per use.</summary>
        public List<SpecialActionProxy> UsedAssets => _usedAssets;

        public void UseStrategicAsset(SpecialActionProxy asset)
        {
            // A null asset is ignored, and listeners are told only when an asset was actually
            // added.
            if (asset != null)
            {
                _usedAssets.Add(asset);
                _onUpdate?.Invoke();
            }
        }

        /// <summary>Counts a use of <paramref name="ability"/> (through its special action, if any) by <paramref name="unit"/> this turn.</summary>
        public void UseAbility(CharacterInstance unit, Ability ability, SpecialActionProxy action) => _uses.Add((unit.UniqueId, ability, action, _flow.Turns));

        /// <summary>
        /// Matches on unit id, exact ability and current turn; 0 when nothing matches.
        /// </summary>
        public int UsesThisTurn(CharacterInstance unit, Ability ability) => _uses.FindAll(u => u.unit == unit.UniqueId && u.ability == ability && u.turn == _flow.Turns).Count;

        /// <summary>
        /// Counts this turn's uses whose special action is in actions, whatever the ability; uses
        /// recorded without an action never count.
        /// </summary>
        public int SpecialActionsUsesThisTurn(CharacterInstance unit, List<SpecialActionProxy> actions) =>
            _uses.FindAll(u => u.unit == unit.UniqueId && u.action != null && actions.Contains(u.action) && u.turn == _flow.Turns).Count;

        /// <summary>
        /// Subscribing the same callback twice makes it fire twice per update.
        /// </summary>
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }

        /// <summary>
        /// One entry per use, so spending the same asset twice gives 2.
        /// </summary>
        public int StrategicAssetUsesCount(SpecialActionProxy asset)
        {
            return _usedAssets.FindAll(a => a == asset).Count;
        }

        /// <summary>
        /// Listeners stay registered, and neither this nor Restore invokes _onUpdate.
        /// </summary>
        public void Clear()
        {
            _usedAssets.Clear();
            _uses.Clear();
        }

        public void ClearStrategicAssets() => _usedAssets.Clear();

        /// <summary>The uses of a save: each asset found through its ability in <paramref name="abilities"/>.</summary>
        public void Restore(AbilityUsesCountData data, AbilitiesTable abilities, TacticMapGraph map, List<CharacterParty> parties)
        {
            _usedAssets.Clear();
            // A null save, or one with no list, restores no assets.
            foreach (string id in data?.strategicAssets ?? new List<string>())
            {
                Ability ability = abilities.GetAbilityImmediate(id);
                // Ids that resolve to no ability, or to one with no special action in the table,
                // are dropped.
                if (ability != null && _specialActions.Safe()?.TryGetValue(ability, out SpecialActionProxy asset) == true) _usedAssets.Add(asset);
            }
        }

        public AbilityUsesCountData Save()
        {
            AbilityUsesCountData data = new AbilityUsesCountData();
            // When no ability maps to the asset, the asset's own id is written instead.
            _usedAssets.ForEach(a => data.strategicAssets.Add(_specialActions.Safe()?.TryGetFirstKey(a, out Ability ability) == true ? ability.UniqueId : a.UniqueId));
            return data;
        }
    }
}
