/*
 * Shows the current character's prestige level from _macro. The value is refreshed by re-running
 * SetUp with Current on every _macro update.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterPrestigeView : CharacterSheetUiElement
    {
        [SerializeField]
        private MacroData _macro;
        [SerializeField]
        private IntTarget _prestigeLevel;
        
        private Action _onMacroChangeCallback;
        private Action OnMacroChangeCallback => _onMacroChangeCallback ??= () => OnMacroChange();

        protected override void SetUp(CharacterSheet sheet)
        {
            if(sheet.IsNull()) {
                // No sheet shows prestige 0.
                _prestigeLevel.SafeSetValue(0);
                return;
            }
            
            string uniqueId = sheet.UniqueId;
            // Prestige is keyed by the sheet's unique id, not by the sheet object.
            int level = _macro.GetPrestigeLevel(uniqueId);
            _prestigeLevel.SafeSetValue(level);
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);

            // The update subscription is toggled together with the base registration.
            _macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
        }

        private void OnMacroChange() {
            SetUp(Current);
        }
    }
}
