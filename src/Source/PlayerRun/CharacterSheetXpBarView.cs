/*
 * Fills an XP bar for the current character sheet using the party save data and an XP table, and
 * sets bools for empty and full. SetUp derives a ratio between 0 and 1, and SetRatio applies it to
 * the bar's right anchor. The bar is redrawn whenever the save data reports an update.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterSheetXpBarView : CharacterSheetUiElement
    {
        [SerializeField] private RectTransform _ratioBar;
        [SerializeField] private PartySaveData _data;
        [SerializeField] private XpTable _xpTable;
        [SerializeField] private BoolTarget _isEmpty;
        [SerializeField] private BoolTarget _isFull;
        
        System.Action _onChangeCallback;
        
        protected override void SetUp(CharacterSheet sheet)
        {
            if (sheet == null)
            {
                SetRatio(0);
                return;
            }
            
            int savedataIndex = _data.GetCharacterIndex(sheet);
            // A negative index means the sheet is not found in the save data, so the bar is shown
            // empty.
            if (savedataIndex < 0)
            {
                SetRatio(0);
                return;
            }
            
            int currentXp = _data.GetTotalXP(savedataIndex);
            _data.CanLevelUp(savedataIndex, _xpTable, out int nextXp, out bool isLevelMaster);
            
            // At max level the bar is full. Otherwise the ratio is total XP over the threshold
            // from CanLevelUp, so 150 of 200 gives 0.75, and anything above 1 is clamped.
            float ratio = isLevelMaster ? 1f : (float)currentXp / nextXp;
            ratio = Mathf.Clamp01(ratio);
            SetRatio(ratio);
        }

        private void SetRatio(float ratio)
        {
            // The bools are set before the bar check, so state-driven UI still updates when no bar
            // is assigned.
            _isEmpty.SafeSetValue(ratio <= 0);
            _isFull.SafeSetValue(ratio >= 1f);
            if (_ratioBar.IsNull())
            {
                return;
            }
            // Moves only the right-hand anchor to the ratio, and keeps the top anchor at the
            // parent's top.
            _ratioBar.anchorMax = new Vector2(ratio, 1f);
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _data.RegisterUpdateCallback(OnChangeCallback, toggle);
        }
        
        /// <summary>
        /// Cached, so register and unregister receive the same delegate.
        /// </summary>
        System.Action OnChangeCallback => _onChangeCallback ??= OnChange;
        
        void OnChange()
        {
            SetInstance(Current);
        }
    }
}
