/*
 * Shows a weapon's mods. The maximum mod count comes from the party's computed characteristic.
 * Each installed mod id is resolved to a sheet and wrapped in a pooled context, and that list goes
 * to both the list controller and the selector.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataModsView : WeaponDataUiElement
    {
        [SerializeField] PartySaveData _party;
        [SerializeField] CharacteristicWeaponModifiersFactory _factory;
        [SerializeField] WeaponModsTable _table;
        [SerializeField] Characteristic _maxMods;
        [SerializeField] IntTarget _maxModsTarget;
        [SerializeField] WeaponModContextListController _listController;
        [SerializeField] WeaponModContextSelector _selector;

        private List<WeaponModContext> _contexts;
        private List<WeaponModContext> Contexts => _contexts ??= new List<WeaponModContext>();
        
        protected override void SetUp(WeaponDataContext context)
        {
            // No sheet means no weapon, so the maximum shows 0 and both consumers are emptied.
            if (context?.sheet == null)
            {
                _maxModsTarget.SafeSetValue(0);
                SetupContexts(null);
                return;
            }

            int value = _party.GetWeaponCharacteristicValue(context, _maxMods, _factory);
            _maxModsTarget.SafeSetValue(value);

            // An empty mod list still keeps the maximum computed above.
            var mods = context.weaponData?.mods;
            if (mods.IsNullOrEmpty())
            {
                SetupContexts(null);
                return;
            }

            var list = Contexts;
            // Frees the contexts created by the previous SetUp before filling new ones.
            list.FreeAndClear();

            using var pool = PoolableList<WeaponModSheet>.Pool(out var sheets);
            _table.FillById(mods, sheets);
            foreach (var sheet in sheets)
                list.Add(WeaponModContext.Get(context, sheet, out _));

            SetupContexts(list);
        }

        void SetupContexts(List<WeaponModContext> contexts)
        {
            // Both consumers receive the same list instance; either may be absent.
            _listController.Safe()?.OverrideItems(contexts);
            _selector.Safe()?.OverrideItems(contexts);
        }
    }
}
