/*
 * Shows one characteristic of the weapon. The party save computes it with the modifiers factory,
 * and the view sets the raw value, a threshold flag and, if a text is set, a formatted and
 * optionally linked message.
 */
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;
using Rentetor.Tools;
using UnityEngine;
using Rentetor.Tools.Localization;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataCharacteristicValueView : WeaponDataUiElement
    {
        [SerializeField] PartySaveData _playerParty;
        [SerializeField] CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;
        [SerializeField] Characteristic _characteristic;
        [SerializeField] IntTarget _valueTarget;
        [SerializeField] RentetorText _text;
        [SerializeField] CharacteristicDescriptor _descriptor;
        [SerializeField] bool _linkWholeText = true;
        [SerializeField] string _format = "{Characteristics} [{Value}]";
        [SerializeField] BoolTarget _testTarget;
        [SerializeField] int _testMinimalValue = 2;

        protected override void SetUp(WeaponDataContext instance)
        {
            if (instance == null)
                return;

            int value = _playerParty.GetWeaponCharacteristicValue(instance, _characteristic, _characteristicWeaponModifiersFactory);

            _valueTarget.SafeSetValue(value);
            // With the default minimum of 2, a value of 1 sets false and a value of 2 or more sets
            // true.
            _testTarget.SafeSetValue(value >= _testMinimalValue);

            // Both value targets are already updated, so a missing text only skips the formatting.
            if (_text.IsNull())
                return;

            using var pool = PoolableDictionary<string, object>.Pool();
            pool.Dictionary.Add("Characteristics", _descriptor.Contextualize(_characteristic));
            pool.Dictionary.Add("Value", value.ToCulture());
            // With the default format, a characteristic contextualized as "Strength" and a value
            // of 3 give "Strength [3]".
            string message = _format.LFormatSmart(pool.Dictionary);

            // When set, the whole message is linked to the characteristic; otherwise it is set as
            // plain text.
            if (_linkWholeText)
                _text.SafeSetLink(message, _characteristic);
            else
                _text.SafeSetText(message);
        }
    }
}
