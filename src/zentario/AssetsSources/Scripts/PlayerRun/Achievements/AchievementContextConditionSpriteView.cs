/*
 * Looks up the context's condition in a sprite table and shows the sprite it finds; a missing
 * table, context or condition, or a condition with no entry, shows null instead.
 */
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    internal class AchievementContextConditionSpriteView : AchievementContextUiElement
    {
        [UnityEngine.SerializeField] private NarrationConditionSpriteTable _table = default;
        [UnityEngine.SerializeField] private SpriteTarget _target = default;

        protected override void SetUp(AchievementContext instance)
        {
            if(_table.IsNull() || instance == null  || instance.condition.IsNull() || !_table.TryGetValue(instance.condition, out var displayName))
            {
                _target.SafeSetValueIfChange(null);
                return;
            }
            _target.SafeSetValueIfChange(displayName);
        }
    }
}
