/*
 * Shows the level stored in the party save data for the current character sheet. It writes the
 * level to an int target and to formatted text, and refreshes whenever the save data reports an
 * update.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterSheetLevelView : CharacterSheetUiElement
    {
        [SerializeField] private PartySaveData _data;
        [SerializeField] private IntTarget _target;
        [SerializeField] private TextMeshProUGUI _text;
        /// <summary>
        /// Composite format string where {0} receives the level, so a level of 7 renders as "LVL:
        /// 7" with the default.
        /// </summary>
        [SerializeField] private string _format = "LVL: {0}";
        
        System.Action _onChangeCallback;
        
        protected override void SetUp(CharacterSheet sheet)
        {
            // With no sheet, the level target is reset to 0 and the text is cleared.
            if (sheet == null)
            {
                _target.SafeSetValue(0);
                _text.SafeSetText(null);
                return;
            }

            int savedataIndex = _data.GetCharacterIndex(sheet);
            int level = _data.GetLevel(savedataIndex);
            
            _target.SafeSetValue(level);
            _text.SafeSetText(string.Format(_format, level));
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _data.RegisterUpdateCallback(OnChangeCallback, toggle);
        }

        /// <summary>
        /// Built once and cached, so registering and unregistering pass the same delegate instance.
        /// </summary>
        System.Action OnChangeCallback => _onChangeCallback ??= OnChange;
        
        void OnChange()
        {
            // Re-applies the sheet already shown, so SetUp reads the updated save data.
            SetInstance(Current);
        }
    }
}
