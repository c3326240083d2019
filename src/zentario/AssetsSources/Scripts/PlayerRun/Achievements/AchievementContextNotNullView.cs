/*
 * Sets a bool target to whether an achievement context is present, without checking anything in
 * its content.
 */
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextNotNullView : AchievementContextUiElement
    {
        [UnityEngine.SerializeField] private BoolTarget _target = default;

        protected override void SetUp(AchievementContext instance)
        {
            _target.SafeSetValueIfChange(instance != null);
        }
    }
}
