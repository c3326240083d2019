/*
 * Holds two views over macro data: CreditView shows the credit count, and TokenView shows the
 * token count of the current character sheet. Each writes the number to an int target when one is
 * assigned, and otherwise formats it into text with a smart format string under a single named
 * key. CreditView subscribes only while enabled. TokenView registers through its base element and
 * re-runs SetUp on each update.
 */
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CreditView : MonoBehaviour
    {
        private const string CreditId = "Credit";
        
        /// <summary>
        /// Uses the Credit key that OnUpdate adds, so it must stay in step with CreditId.
        /// </summary>
        [SerializeField] private string _format = "{Credit:p:{} Credit|{} Credits}";
        [SerializeField] private MacroData _macro;
        [SerializeField] private IntTarget _target;
        [SerializeField] private RentetorText _text;
        System.Action _onUpdateCallback;
        
        System.Action OnUpdateCallback => _onUpdateCallback ??= () => OnUpdate();
        
        private void OnEnable()
        {
            Register(true);
            // Refreshes right away, so the view is filled on enable and not only after the next
            // macro update.
            OnUpdate();
        }
        
        private void OnDisable()
        {
            Register(false);
        }

        private void Register(bool toggle)
        {
            if (_macro)
            {
                _macro.RegisterUpdateCallback(OnUpdateCallback, toggle);
            }
        }
        
        private void OnUpdate()
        {
            // An assigned int target takes precedence; the text is then not formatted at all.
            if (_target.IsNotNull())
            {
                _target.SafeSetValue(_macro.Credits);
                return;
            }
            // With no text component or an empty format there is nothing to render, so the method
            // stops here.
            if (_text.IsNull() || _format.IsNullOrEmpty())
            {
                return;
            }
            using PoolableDictionary<string, int> formatData = PoolableDictionary<string, int>.Pool();
            // formatData is disposed when OnUpdate returns, which happens after the formatted
            // string is built.
            formatData.Dictionary.Add(CreditId, _macro.Credits);
            string formattedText = LocalizationUtilities.LFormatSmart(_format, formatData.Dictionary);
            _text.SafeSetText(formattedText);
        }
    }

    /// <summary>
    /// Follows the same output rules as CreditView, except that the count is the token count looked
    /// up by the sheet's unique id. Refreshes go through SetInstance on the current sheet instead
    /// of OnEnable.
    /// </summary>
    internal class TokenView : CharacterSheetUiElement
    {
        private const string TokenId = "Token";
        
        /// <summary>
        /// Uses the Token key, which must match TokenId.
        /// </summary>
        [SerializeField] private string _format = "{Token:p:{} Jeton|{} Jetons}";
        [SerializeField] private MacroData _macro;
        [SerializeField] private IntTarget _target;
        [SerializeField] private RentetorText _text;
        System.Action _onUpdateCallback;
        
        System.Action OnUpdateCallback => _onUpdateCallback ??= () => OnUpdate();

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            
            // Subscribes to macro updates in addition to the base registrations, and is skipped
            // when no macro data is assigned.
            if (_macro)
            {
                _macro.RegisterUpdateCallback(OnUpdateCallback, toggle);
            }
        }

        private void OnUpdate()
        {
            // Re-applies the current sheet, so SetUp reads the new token count.
            SetInstance(Current);
        }

        protected override void SetUp(Characters.CharacterSheet sheet)
        {
            // With no sheet, the target resets to 0 and the text to empty.
            if (sheet == null)
            {
                _target.SafeSetValue(0);
                _text.SafeSetText(string.Empty);
                return;
            }

            int tokenCount = _macro.GetToken(sheet.UniqueId);
            
            if (_target.IsNotNull())
            {
                _target.SafeSetValue(tokenCount);
                return;
            }
            
            if (_text.IsNull() || _format.IsNullOrEmpty()) return;
            
            using PoolableDictionary<string, int> formatData = PoolableDictionary<string, int>.Pool();
            formatData.Dictionary.Add(TokenId, tokenCount);
            string formattedText = LocalizationUtilities.LFormatSmart(_format, formatData.Dictionary);
            _text.SafeSetText(formattedText);
        }
    }
}
