/*
 * Shows one characteristic of a character: its icon, numeric value, label and an optional
 * formatted line. The value comes from the party save data, with the ability modifiers table
 * applied. The icon target and formatted text are checked before use; the other outputs are
 * written through Safe calls. The view rebuilds whenever the party save data raises its update
 * callback.
 */
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterSheetCharacteristicView : CharacterSheetUiElement
    {
        [SerializeField] private PartySaveData _partySaveData = default;
        [SerializeField] private Characteristic _characteristic = default;
        [SerializeField] private AbilityModifiersTable _abilityModifiersTable = default;
        [SerializeField] private CharacteristicSpriteTable _iconTable = null;
        [SerializeField] private SpriteTarget _iconTarget = default;
        [SerializeField] private IntTarget _valueTarget = default;
        [SerializeField] private RentetorText _labelText = default;
        [SerializeField] private RentetorText _valueText = default;
        [SerializeField] private RentetorText _formattedText = default;
        [SerializeField] private string _format;

        protected override void SetUp(CharacterSheet instance)
        {
            SetIcon();
            // This one value feeds the formatted text, the int target and the value text, so all
            // three agree.
            var value = _partySaveData.GetCharacteristicValue(instance, _characteristic, _abilityModifiersTable);
            SetFormattedText(value);
            _valueTarget.SafeSetValue(value);
            _valueText.SafeSetText(value.ToCulture());
            _labelText.SafeSetText(_characteristic.DisplayName);
        }

        private Action _onChangeCallback = null;
        /// <summary>
        /// Cached, so registering and unregistering pass the same delegate instance.
        /// </summary>
        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);
        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _partySaveData.RegisterUpdateCallback(OnChangeCallback, toggle);
        }

        private void OnChange()
        {
            SetInstance(Current);
        }

        private void SetIcon()
        {
            // With no icon target, the table lookup is skipped.
            if (_iconTarget.IsNull())
            {
                return;
            }
            // The icon table is optional; a missing table or a missing entry clears the icon
            // instead of leaving an old sprite.
            if (_iconTable != null && _iconTable.TryGetValue(_characteristic, out Sprite sprite))
            {
                _iconTarget.SafeSetValue(sprite);
            }
            else
            {
                _iconTarget.SafeSetValue(null);
            }
        }

        private void SetFormattedText(int value)
        {
            if (_formattedText.IsNull())
            {
                return;
            }
            // _format receives the display name as {0} and the culture-formatted value as {1}; for
            // example, "{0}: {1}" with value 5 gives the name followed by ": 5".
            var format = string.Format(_format, _characteristic.DisplayName, value.ToCulture());
            _formattedText.SetText(format);
        }
    }
}
