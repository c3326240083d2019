/*
 * Shows XP progress for the current character sheet using the party save data and an XP table.
 * SetUp pushes the max-level flag, total XP and required XP to separate targets. It then fills a
 * pooled dictionary with the same values under named keys and runs the format string through the
 * localization helper to produce the text. Updates from the save data re-run SetUp on the current
 * sheet.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterSheetXpTextView : CharacterSheetUiElement
    {
        /// <summary>
        /// Placeholder names used inside _format; they must match the keys added to the dictionary
        /// in SetUp.
        /// </summary>
        private const string IsLevelMaxId = "IsLevelMax";
        private const string CurrentXpId = "CurrentXp";
        private const string RequiredXpId = "RequiredXp";

        /// <summary>
        /// Refers to the IsLevelMax, CurrentXp and RequiredXp keys. Editing the placeholders here
        /// requires matching key constants.
        /// </summary>
        [SerializeField] private string _format = "{IsLevelMax:LVL MAX|{CurrentXp}/{RequiredXp} EXP}";
        [SerializeField] private PartySaveData _data;
        [SerializeField] private XpTable _xpTable;
        [SerializeField] private BoolTarget _isMaxLevel;
        [SerializeField] private IntTarget _currentXp;
        [SerializeField] private IntTarget _requiredXp;
        [SerializeField] private TextMeshProUGUI _text;
        
        System.Action _onChangeCallback;
        
        protected override void SetUp(CharacterSheet sheet)
        {
            if (sheet == null)
            {
                // With no sheet, the text is cleared and every target is reset to false or 0.
                _text.SafeSetText(null);
                _isMaxLevel.SafeSetValue(false);
                _currentXp.SafeSetValue(0);
                _requiredXp.SafeSetValue(0);
                return;
            }
            
            int savedataIndex = _data.GetCharacterIndex(sheet);
            if (savedataIndex < 0)
            {
                _text.SafeSetText(null);
                return;
            }

            int currentXp = _data.GetTotalXP(savedataIndex);
            // nextXp is the XP threshold used for RequiredXp; isLevelMaster selects the max-level
            // wording.
            _data.CanLevelUp(savedataIndex, _xpTable, out int nextXp, out bool isLevelMaster);
            
            _isMaxLevel.SafeSetValue(isLevelMaster);
            _currentXp.SafeSetValue(currentXp);
            _requiredXp.SafeSetValue(nextXp);
            
            // The targets are already updated at this point, so they still work when no text
            // component is assigned.
            if (_text.IsNull())
            {
                return;
            }
            
            using PoolableDictionary<string, object> formatData = PoolableDictionary<string, object>.Pool();
            // formatData is a using declaration, so it is disposed when SetUp returns, after the
            // text has been formatted.
            Dictionary<string, object> dictionary = formatData.Dictionary;
            dictionary.Add(IsLevelMaxId, isLevelMaster);
            dictionary.Add(CurrentXpId, currentXp);
            dictionary.Add(RequiredXpId, nextXp);

            string formattedText = LocalizationUtilities.LFormatSmart(_format, dictionary);
            _text.text = formattedText;
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _data.RegisterUpdateCallback(OnChangeCallback, toggle);
        }
        
        System.Action OnChangeCallback => _onChangeCallback ??= OnChange;
        
        /// <summary>
        /// Re-applies the current sheet so the text and targets reflect the new save data.
        /// </summary>
        void OnChange()
        {
            SetInstance(Current);
        }
    }
}
