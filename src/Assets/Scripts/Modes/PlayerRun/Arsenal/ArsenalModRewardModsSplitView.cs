/*
 * Splits a mod reward's mods into three list views: the mods the weapon had before, the mods it
 * has after, and only the mods that differ by slot position. It also publishes the max-mods
 * characteristic, evaluated on the modded mod list. Each list is rebuilt through
 * SetupListController, which turns mod ids into contexts looked up in the mods table. It keeps one
 * entry per id, null for blank or unknown ids, so positions line up across the three lists.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.WeaponMods;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Weapons;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    class ArsenalModRewardModsSplitView : ArsenalModRewardUiElement
    {
        [SerializeField]
        private PartySaveData _party;

        [SerializeField]
        private CharacteristicWeaponModifiersFactory _factory;

        [SerializeField]
        private WeaponModsTable _table;

        [SerializeField]
        private Characteristic _maxMods;

        [SerializeField]
        private IntTarget _maxModsTarget;

        [SerializeField]
        private WeaponModContextListController _baseList;

        [SerializeField]
        private WeaponModContextListController _moddedList;

        [SerializeField]
        private WeaponModContextListController _newList;

        protected override void SetUp(ArsenalModReward context)
        {
            // With no reward, the max-mods count is reset to 0 and every list is cleared.
            if(context == null)
            {
                _maxModsTarget.SafeSetValue(0);
                _baseList.Safe()?.OverrideItems(null);
                _moddedList.Safe()?.OverrideItems(null);
                _newList.Safe()?.OverrideItems(null);
                return;
            }

            CharacterSheet owner = context.Owner.Safe();
            string slotId = context.BaseWeaponData?.slotId;
            WeaponSheet sheet = context.WeaponSheet;
            // Evaluated with the modded mod list, so the published count reflects any change the
            // reward makes to the allowed number of mods.
            int modsCount = _party.GetWeaponCharacteristicValue(context.Owner, context.WeaponSheet, context.ModdedWeaponData?.mods, _maxMods, _factory);
            _maxModsTarget.SafeSetValue(modsCount);

            List<string> baseIds = context.BaseWeaponData?.mods;
            SetupListController(_baseList, owner, slotId, sheet, baseIds);

            List<string> moddedIds = context.ModdedWeaponData?.mods;
            SetupListController(_moddedList, owner, slotId, sheet, moddedIds);

            // A position whose id matches the base id at the same index is blanked, and
            // SetupListController turns the blank into a null entry. Example: base [A, B] and
            // modded [A, C] give new ["", C], shown as [empty, C]. The modded list is filled
            // before this block runs.
            using(moddedIds.Pool(out var newIds))
            {
                for (int i = 0; i < newIds.Count; i++)
                {
                    string bref = baseIds.SafeGetWithDefault(i);
                    string ref2 = newIds[i];

                    if(bref != ref2)
                        continue;

                    newIds[i] = string.Empty;
                }

                SetupListController(_newList, owner, slotId, sheet, newIds);
            }
        }

        private void SetupListController(WeaponModContextListController controller, CharacterSheet owner, string slotId, WeaponSheet weapon, List<string> modIds)
        {
            if(controller.IsNull())
                return;

            if(modIds.IsNullOrEmpty())
            {
                controller.OverrideItems(null);
                return;
            }

            // The controller's current items are collected into the pooled list and released by
            // FreeAndClear, so the list is empty before the new contexts are added.
            using(PoolableList<WeaponModContext>.Pool(out var contexts))
            {
                controller.FillItems(contexts);
                contexts.FreeAndClear();
                foreach (string id in modIds)
                {
                    // Null is added instead of skipping the id so each list index stays equal to
                    // its id index.
                    if(id.IsNullOrEmpty() || !_table.TryGetWeaponMod(id, out var sheet))
                    {
                        contexts.Add(null);
                        continue;
                    }
                    
                    WeaponModContext.Get(owner, weapon, sheet, slotId, out var modContext);
                    contexts.Add(modContext);
                }

                controller.OverrideItems(contexts);
            }
        }
    }
}
