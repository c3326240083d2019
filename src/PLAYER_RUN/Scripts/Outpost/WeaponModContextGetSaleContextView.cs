/*
 * Finds the outpost sale entry that matches a weapon mod context's owner, slot and mod, reports
 * whether one was found, and shows it in the sale entry UI when that UI is assigned. The lookup
 * reruns whenever the sale entry list signals a change.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class WeaponModContextGetSaleContextView : WeaponModContextUiElement
    {
        [SerializeField]
        private OutpostSaleEntryList _entries;
        [SerializeField]
        private OutpostSaleEntryUI _ui;
        [SerializeField]
        private BoolTarget _anyEntryFound;

        private System.Action _onEntriesChangeCallback;
        private System.Action OnEntriesChangeCallback => _onEntriesChangeCallback ?? (_onEntriesChangeCallback = OnEntriesChange);

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _entries.Listen(this, OnEntriesChangeCallback, register);
        }

        protected override void SetUp(WeaponModContext instance)
        {
            // A null context passes null for all three keys.
            bool anyEntryFound = _entries.TryGetEntry(instance?.Owner, instance?.Slot, instance?.Mod, out var entry);
            _anyEntryFound.SafeSetValue(anyEntryFound);

            // The out entry goes to the UI whatever the lookup returned.
            _ui.Safe()?.SetInstance(entry);
        }

        private void OnEntriesChange()
        {
            SetUp(Current);
        }
    }
}
