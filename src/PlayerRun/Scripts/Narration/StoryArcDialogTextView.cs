/*
 * Shows the localized text that the table holds for the current dialog. When the dialog is null or
 * the table has no entry for it, the target is set to null, so text left from an earlier dialog is
 * not shown.
 */
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    internal class StoryArcDialogTextView : StoryArcDialogUiElement 
    {
        private const string SmartCharacter = "character";
        private const string SmartName = "name";
        private const string SmartIndex = "index";
        private const string SmartInfo = "{name}{character}{+index}";

        [SerializeField] private StoryArcDialogTextTable _table;
        [SerializeField] private LocalizeStringValueTarget _target;

        protected override void SetUp(ConditionalStoryArcDialog sheet) 
        {
            if (sheet == null ||
                !_table.TryGetValue(sheet, out var value))
            {
                _target.SafeSetValue(null);
                return;
            }
            _target.SafeSetValue(value);
        }
    }
}
