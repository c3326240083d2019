/*
 * Fills an XP bar for the current character instance by stretching the maximum x anchor of
 * _ratioBar from 0 to 1, and sets the empty and full flags. Progress adds the instance's own XP to
 * the total saved in the party save data and divides by the XP required. Changes to the saved data
 * redraw the bar.
 */
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    class CharacterInstanceXpBarView : CharacterInstanceUiElement
    {
        [SerializeField] RectTransform _ratioBar;
        [SerializeField] PartySaveData _data;
        [SerializeField] XpTable _xpTable;
        [SerializeField] BoolTarget _isEmpty;
        [SerializeField] BoolTarget _isFull;

        protected override void SetUp(CharacterInstance instance)
        {
            if (instance == null)
            {
                _isEmpty.SafeSetValue(true);
                _isFull.SafeSetValue(false);
                // With no instance the bar is empty and has zero width.
                _ratioBar.SafeSetAnchorMax(new Vector2(0f, 1f));
            }
            else
            {
                int index = _data.GetCharacterIndex(instance.Sheet);

                int totalXp;
                int reqXp;
                bool maxLevel;
                // A negative index means the character is not in the save data, so saved XP is 0
                // and the table is asked directly, starting from 0.
                if(index >= 0)
                {
                    totalXp = _data.GetTotalXP(index);
                    _data.CanLevelUp(index, _xpTable, out reqXp, out maxLevel);
                }
                else
                {
                    totalXp = 0;
                    _xpTable.CanLevelUp(0, totalXp, out reqXp, out maxLevel);
                }

                // At max level the bar is full; otherwise, for example, 30 instance XP plus 20
                // saved over 100 required gives 0.5.
                float f = maxLevel ? 1f : (instance.Xp + totalXp) / (float)reqXp;

                // Clamping keeps the anchor in range when XP goes past the requirement, so the
                // flags hit the ends exactly.
                f = Mathf.Clamp01(f);

                _isEmpty.SafeSetValue(f <= 0f);
                _isFull.SafeSetValue(f >= 1f);
                _ratioBar.SafeSetAnchorMax(new Vector2(f, 1f));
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
