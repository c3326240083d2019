/*
 * Presents the current character instance's XP as bool and int targets and as formatted text. XP
 * is the instance's own plus the saved total from the party save data. The requirement comes from
 * _data, or from _xpTable alone when the character is not in the save data. The text is built by
 * passing named values with _format to LFormatSmart, and save data changes redo all outputs.
 */
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    class CharacterInstanceXpTextView : CharacterInstanceUiElement
    {
        /// <summary>
        /// These keys must match the placeholder names used in _format.
        /// </summary>
        const string IsLevelMaxId = "IsLevelMax";
        const string CurrentXpId = "CurrentXp";
        const string RequiredXpId = "RequiredXp";

        [SerializeField] PartySaveData _data;
        [SerializeField] XpTable _xpTable;
        [SerializeField] string _format = "{IsLevelMax:LVL MAX|{CurrentXp}/{RequiredXp} EXP}";
        [SerializeField] BoolTarget _isMaxLevel;
        [SerializeField] IntTarget _currentXp;
        [SerializeField] IntTarget _requiredXp;
        [SerializeField] TextMeshProUGUI _text;


        protected override void SetUp(CharacterInstance instance)
        {
            // With no instance the text is cleared and every target is reset.
            if (instance == null)
            {
                _text.SafeSetText(null);
                _isMaxLevel.SafeSetValue(false);
                _currentXp.SafeSetValue(0);
                _requiredXp.SafeSetValue(0);
                return;
            }

            int index = _data.GetCharacterIndex(instance.Sheet);

            int totalXp;
            int reqXp;
            bool maxLevel;
            // A negative index means the character is not in the save data, so saved XP is 0 and
            // the table is queried directly.
            if (index >= 0)
            {
                totalXp = _data.GetTotalXP(index);
                _data.CanLevelUp(index, _xpTable, out reqXp, out maxLevel);
            }
            else
            {
                totalXp = 0;
                _xpTable.CanLevelUp(0, totalXp, out reqXp, out maxLevel);
            }

            // At max level the required XP is reported as 0, both in the targets and in the text.
            if (maxLevel)
                reqXp = 0;

            // For example, 40 instance XP plus 60 saved XP gives 100.
            int currentXp = instance.Xp + totalXp;

            _isMaxLevel.SafeSetValue(maxLevel);
            _currentXp.SafeSetValue(currentXp);
            _requiredXp.SafeSetValue(reqXp);

            // The targets are already set at this point, so a missing label only skips the text.
            if (_text.IsNull())
                return;

            // The pooled dictionary goes back to its pool when the block ends, after the string
            // has been built.
            using (var pool = PoolableDictionary<string, object>.Pool())
            {
                var dictionary = pool.Dictionary;
                dictionary.Add(IsLevelMaxId, maxLevel);
                dictionary.Add(CurrentXpId, currentXp);
                dictionary.Add(RequiredXpId, reqXp);

                string result = _format.LFormatSmart(dictionary);
                _text.text = result;
            }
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
