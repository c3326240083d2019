/*
 * Applies a chosen level-up. It marks every listed ability unavailable, levels up the first player
 * unit that qualifies, adds the selected ability, adjusts that unit's ability pool bonuses and
 * saves. Only one unit levels up per run, and the selection is cleared afterwards.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class LevelUpTransition : TransitionView
    {
        #region Fields
        [SerializeField]
        private PlayerSave _save = default;
        [SerializeField]
        private PartySaveData _playerParty = default;
        [SerializeField]
        private XpTable _xpTable = default;
        [SerializeField]
        private AbilityReference _selectedAbility = default;
        [SerializeField]
        private AbilityList _abilityList = default;
        [SerializeField]
        private FillLevelUpEntries _fillEntries = default;
        [SerializeField]
        private CharacterAbilityPoolsTable _abilityPoolsTable = default;
        #endregion

        #region Main
        protected override IEnumerator GetRun()
        {
            AbilityContext context = _selectedAbility.Object;
            foreach (AbilityContext ability in _abilityList.GetValue) ability.available = false;

            // Loops over the save's unit count and stops at the first unit that can level up. If
            // no unit can, no unit changes and no save is made.
            for (int p = 0, pCount = _save.PlayerUnitsCount; p < pCount; p++)
            {
                if (!_playerParty.CanLevelUp(p, _xpTable, out int _, out bool _)) continue;
                _fillEntries.LogPoolWeights(p, "Ability Pools BEFORE lvl up");

                LevelUp(p, context);

                _fillEntries.LogPoolWeights(p, "Ability Pools AFTER lvl up");
                yield return _save.Save();
                yield break;
            }
        }

        protected override void AfterTransition()
        {
            // Clearing the selection disables LevelUpController's validate button until a new
            // ability is picked.
            _selectedAbility.SetObject(null);
        }
        #endregion

        #region Operations
        private void LevelUp(int characterIndex, AbilityContext context)
        {
            // The sheet is fetched before the level-up and refreshed through its callback once all
            // changes are in.
            CharacterSheet sheet = _playerParty.GetCharacter(characterIndex);
            _playerParty.LevelUp(characterIndex, _xpTable);
            _playerParty.AddNewAbility(characterIndex, context.ability);
            // A Replace chain removes the ability named as the requirement, so the unit keeps only
            // the new one.
            if (context.requirement != null && context.chainType == EChainType.Replace) _playerParty.RemoveAbility(characterIndex, context.requirement);
            SetPoolsWeights(characterIndex, sheet, context.ability);
            sheet?.CallUpdateCallback();
        }

        private void SetPoolsWeights(int characterIndex, CharacterSheet sheet, Ability ability)
        {
            // Read after LevelUp, so this is the new level.
            int level = _playerParty.GetLevel(characterIndex);
            // If there are no pools for this sheet, or the pools are marked as override at the new
            // level, every bonus stays as it is.
            if (!_abilityPoolsTable.TryGetAbilityPools(sheet, out AbilityPools pools) || pools.IsOverride(level)) return;
            foreach (AbilityPool pool in pools.Pools)
            {
                // Example: pool A has bonus 2 and pool B has bonus 0, and the ability is taken
                // from A; A goes to 0 and B to 1.
                if (pool.Contains(ability))
                {
                    _playerParty.SetAbilityPoolBonus(characterIndex, pool, 0);
                }
                else
                {
                    int bonus = _playerParty.GetAbilityPoolBonus(characterIndex, pool) + 1;
                    _playerParty.SetAbilityPoolBonus(characterIndex, pool, bonus);
                }
            }
        }
        #endregion
    }
}
