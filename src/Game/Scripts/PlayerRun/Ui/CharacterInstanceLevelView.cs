/*
 * Writes the current character instance's level into a text label using _format, and rewrites it
 * whenever the party save data reports a change. The level is found by looking up the sheet's
 * index in the save data and then asking for the level at that index.
 */
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    class CharacterInstanceLevelView : CharacterInstanceUiElement
    {
        [SerializeField] PartySaveData _data;
        [SerializeField] TextMeshProUGUI _text;
        [SerializeField] string _format = "LVL: {0}";

        protected override void SetUp(CharacterInstance instance)
        {
            // With no instance the label is cleared instead of showing a level.
            if(instance == null)
            {
                _text.text = null;
                return;
            }

            int index = _data.GetCharacterIndex(instance.Sheet);
            // With the default format and level 3, the label reads LVL: 3.
            _text.text = string.Format(_format, _data.GetLevel(index));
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
