/*
 * Looks up the context's condition in a localized text table and shows the entry it finds, or null
 * when the table, context or condition is missing or the condition has no entry.
 */
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextConditionTextView : AchievementContextUiElement
    {
        [UnityEngine.SerializeField] private NarrationConditionTextTable _textTable = default;
        [UnityEngine.SerializeField] private LocalizeStringValueTarget _target = default;

        protected override void SetUp(AchievementContext instance)
        {
            if(_textTable.IsNull() || instance == null || instance.condition.IsNull() || !_textTable.TryGetValue(instance.condition, out var displayName))
            {
                _target.SafeSetValueIfChange(null);
                return;
            }
            _target.SafeSetValueIfChange(displayName);
        }
    }
}
