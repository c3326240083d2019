/*
 * Shows how many medals are assigned to the current character sheet, next to the per-character
 * maximum taken from _purse. Updates to the party save data rerun SetUp through SetInstance, so
 * the count follows medal assignments.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    class CharacterSheetMedalsView : CharacterSheetUiElement
    {
        [SerializeField] PartySaveData _data;
        [SerializeField] Purse _purse;

        [SerializeField] IntTarget _maxMedalCount;
        [SerializeField] IntTarget _medalCount;
        
        protected override void SetUp(CharacterSheet sheet)
        {
            _maxMedalCount.SafeSetValue(_purse.MaxMedalsperCharacter);

            // Without a sheet the count shows 0, while the maximum is still set above.
            int medalCount = sheet.IsNotNull() ? _data.TotalAssignedMedals(sheet) : 0;
            _medalCount.SafeSetValue(medalCount);
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _data.RegisterUpdateCallback(OnChangeCallback, toggle);
        }

        System.Action _onChangeCallback;
        System.Action OnChangeCallback => _onChangeCallback = _onChangeCallback ?? OnChange;

        void OnChange()
        {
            SetInstance(Current);
        }
    }
}
