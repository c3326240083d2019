/*
 * Lets a sale entry element select its entry through a shared reference and shows whether it is
 * the selected one. A button click stores the current entry in the reference, or removes it when
 * it is already selected and re-click deselection is enabled. A change to the reference re-runs
 * SetUp, so the selected flag follows the reference.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostSaleEntrySelectorView : OutpostSaleEntryUiElement
    {
        [SerializeField]
        private OutpostSaleEntryReference _selectedReference;
        [SerializeField]
        private LButton _button;
        [SerializeField]
        private bool _deselectOnReClick = false;
        [SerializeField]
        private BoolTarget _isSelected;

        private Action _onSubmitCallback;
        private Action _onSelectedChangeCallback;

        private Action OnSubmitCallback => _onSubmitCallback ??= OnSubmit;
        private Action OnSelectedChangeCallback => _onSelectedChangeCallback ??= OnSelectedChange;

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _button.Listen(OnSubmitCallback, register);
            _selectedReference.Register(this, OnSelectedChangeCallback, register);
        }

        protected override void SetUp(OutpostSaleEntry instance)
        {
            bool isSelected = IsSelected(instance);
            _isSelected.SafeSetValue(isSelected);
        }

        private bool IsSelected(OutpostSaleEntry instance)
        {
            OutpostSaleEntry selected = _selectedReference.SafeGetObject();
            // A null selection matches nothing, so a null entry never shows as selected.
            return selected != null && selected == instance;
        }

        private void OnSubmit()
        {
            // A click on the entry that is already selected passes false (deselect) only when
            // _deselectOnReClick is on; in every other case the click selects.
            bool set = !(IsSelected(Current) && _deselectOnReClick);
            _selectedReference.RegisterObject(Current, set);
        }

        private void OnSelectedChange()
        {
            SetUp(Current);
        }
    }
}
