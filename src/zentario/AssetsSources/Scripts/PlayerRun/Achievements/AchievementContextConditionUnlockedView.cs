/*
 * Drives two opposite bool targets from whether the context's condition is valid, so exactly one
 * of them is true.
 */
using Rentetor.Tools.Tables.Generic;
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextConditionUnlockedView : AchievementContextUiElement
    {
        [UnityEngine.SerializeField] private BoolTarget _isUnlocked = default;
        [UnityEngine.SerializeField] private BoolTarget _isLocked = default;

        protected override void SetUp(AchievementContext instance)
        {
            // A null context or condition counts as locked, because comparing null with true gives
            // false.
            var isUnlocked = instance?.condition.Safe()?.Valid == true;

            _isUnlocked.SafeSetValue(isUnlocked);
            _isLocked.SafeSetValue(!isUnlocked);
        }
    }
}
