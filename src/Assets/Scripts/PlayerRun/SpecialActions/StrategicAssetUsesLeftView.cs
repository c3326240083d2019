/*
 * Shows how many uses of a strategic asset's special action remain, as text, an int target and an
 * enough flag. It redraws whenever the party save reports a change.
 */
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class StrategicAssetUsesLeftView : SpecialActionUiElement
    {
        [SerializeField] private RentetorText _text;
        [SerializeField] private IntTarget _uses;
        [SerializeField] private BoolTarget _enough;

        [SerializeField] private PartySaveData _save;

        private System.Action _onSaveChangeCallback;
        private System.Action OnSaveChangeCallback => _onSaveChangeCallback ?? (_onSaveChangeCallback = OnSaveChange);

        /// <summary>
        /// Adds the save subscription on top of the base registrations, so both follow the same
        /// register and unregister calls.
        /// </summary>
        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _save.RegisterUpdateCallback(OnSaveChangeCallback, register);
        }

        protected override void SetUp(SpecialActionUiContext context)
        {
            SpecialActionProxy sap = context?.SA;

            // A missing context, action or save clears the outputs: no text, 0 uses, and not
            // enough.
            if (sap.IsNull() || _save.IsNull())
            {
                _text.SafeSetText(null);
                _uses.SafeSetValue(0);
                _enough.SafeSetValue(false);
                return;
            }

            int left = _save.GetStrategicAssetUsesLeft(sap);
            _text.SafeSetText(left.ToCulture());
            _uses.SafeSetValue(left);
            // For example, 2 left gives text 2, uses 2 and enough true, while 0 left gives false.
            _enough.SafeSetValue(left > 0);
        }

        private void OnSaveChange()
        {
            SetInstance(Current);
        }
    }
}
