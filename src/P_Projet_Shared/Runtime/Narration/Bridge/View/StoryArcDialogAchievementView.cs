/*
 * Shows the achievement tied to a dialog's condition. Each SetUp releases the previous achievement
 * context, then either builds a new one from the condition or clears the view.
 */
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class StoryArcDialogAchievementView : StoryArcDialogUiElement
    {
        [SerializeField]
        private DisplayAchievement _displayAchievement;
        [SerializeField]
        private AchievementContextUI _view;

        private AchievementContext _context;

        protected override void SetUp(ConditionalStoryArcDialog instance)
        {
            // The old context is released before a new one is requested, and the field takes
            // whatever TryDispose returns.
            _context = _context.TryDispose();

            var condition = instance?.condition;

            // A null dialog, a dialog without a condition, or a condition with no achievement
            // context all leave the view with a null instance.
            if (condition.IsNull() || _displayAchievement.TryGetContext(condition, out _context) == false)
            {
                _view.SetInstance(null);
                return;
            }

            _view.SetInstance(_context);
        }
    }
}
