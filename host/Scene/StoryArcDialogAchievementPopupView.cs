using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the story-arc entry's prefab event (in the game's scene): it hands the condition that opens the
    /// dialog to the entry's achievement popup trigger.
    /// </summary>
    public class StoryArcDialogAchievementPopupView : StoryArcDialogUiElement
    {
        [SerializeField] private AchievementPopupTrigger _popup;

        protected override void SetUp(ConditionalStoryArcDialog instance) => _popup.SetUp(instance?.condition);
    }
}
