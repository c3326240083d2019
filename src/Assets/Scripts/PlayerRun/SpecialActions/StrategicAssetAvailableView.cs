/*
 * Keeps a shared list of usable strategic special actions in step with the party save. Each asset
 * name in the save is mapped to an ability, then to its special action, and kept only if the save
 * allows its use given the current ability use counts. The list is rebuilt on enable and again
 * whenever the save or the use counts report a change.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.Tools;
using Values;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class StrategicAssetAvailableView : MonoBehaviour
    {
        [SerializeField] private PartySaveData _saveData;
        [SerializeField] private AbilityUsesCount _abilityUses;
        [SerializeField] private AbilitiesTable _abilitiesTable;
        [SerializeField] private AbilitySpecialActionsTable _specialActionsTable;

        [SerializeField] private SpecialActionProxyList _availables;

        private System.Action _onSaveChangeCallback;
        /// <summary>
        /// Created once and then reused, so register and unregister share one delegate without a
        /// new allocation each time.
        /// </summary>
        private System.Action OnSaveChangeCallback => _onSaveChangeCallback ?? (_onSaveChangeCallback = OnSaveChange);

        private void OnEnable()
        {
            Register(true);
            UpdateView();
        }

        private void OnDisable()
        {
            Register(false);
        }

        private void UpdateView()
        {
            // Both lists are pooled and released when the using block ends.
            using (_saveData.PoolStrategicAssets(out List<string> assets))
            using (PoolableList<SpecialActionProxy>.Pool(out List<SpecialActionProxy> sas))
            {
                foreach (string asset in assets)
                {
                    Ability ability = _abilitiesTable.GetAbilityImmediate(asset);
                    // If several assets map to the same action, it is added only once, and nulls
                    // are skipped.
                    if (ability.IsNotNull() &&
                        _specialActionsTable.TryGetValue(ability, out SpecialActionProxy specialAction) &&
                        _saveData.CanUseStrategicAsset(specialAction, _abilityUses))
                        sas.AddNotNullNoDuplicate(specialAction);
                }

                _availables.SafeSynchronize(sas);
            }
        }

        private void Register(bool toggle)
        {
            _saveData.RegisterUpdateCallback(OnSaveChangeCallback, toggle);
            _abilityUses.RegisterUpdateCallback(OnSaveChangeCallback, toggle);
        }

        private void OnSaveChange()
        {
            UpdateView();
        }
    }
}
