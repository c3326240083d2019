/*
 * Builds one pooled tooltip item per ability of a character, reading the abilities from the party
 * save data through the abilities table. Every refresh frees all items first. The component
 * rebuilds through SetInstance whenever the party save data raises its update callback.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    [AddComponentMenu("MetalSlug/Team Selection/UI/CharacterSheetAbilitiesListView")]
    internal class CharacterSheetAbilitiesListView : CharacterSheetUiElement
    {
        [SerializeField] private PartySaveData _playerParty = null;
        [SerializeField] private AbilitiesTable _abilitiesTable = null;
        [SerializeField] private AbilityItemViewPooler _pooler = default;

        protected override void SetUp(CharacterSheet sheet)
        {
            // All items are freed before the null check, so a null sheet leaves the list empty.
            _pooler.FreeAll();
            if (sheet == null)
            {
                return;
            }
            using (var abilities = PoolableList<Ability>.Pool())
            {
                _playerParty.FillAbilities(sheet, _abilitiesTable, abilities.List);
                foreach (var ability in abilities.List)
                {
                    _pooler.Get().SetAbility(ability);
                }

            }
        }

        private Action _onChangeCallback = null;
        /// <summary>
        /// Cached, so registering and unregistering pass the same delegate instance.
        /// </summary>
        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _playerParty.RegisterUpdateCallback(OnChangeCallback, register);
        }

        private void OnChange()
        {
            // Re-applies the current sheet through SetInstance to rebuild the list.
            SetInstance(Current);
        }

        [Serializable]
        private class AbilityItemViewPooler : BehaviourPooler<AbilityTooltipItemView>
        {
            private AbilityItemViewPooler(int count) : base(count)
            {
            }
        }
    }
}
