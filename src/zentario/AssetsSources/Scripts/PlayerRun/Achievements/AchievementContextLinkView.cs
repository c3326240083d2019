/*
 * Hands the whole achievement context to a link trigger, so the trigger's link follows whichever
 * context this element is set up with.
 */
using Rentetor.Tools.GUI.Popups;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextLinkView : AchievementContextUiElement
    {
        [SerializeField] private LinkTrigger _trigger = default;

        protected override void SetUp(AchievementContext instance)
        {
            _trigger.SafeSetLink(instance);
        }
    }
}
