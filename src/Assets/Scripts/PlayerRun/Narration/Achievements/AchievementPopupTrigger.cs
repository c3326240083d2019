/*
 * Points a link trigger at an achievement through its condition's unique id, so activating the
 * trigger can resolve the achievement popup. A null condition gives an empty link, and the trigger
 * itself is optional.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools.GUI.Popups;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementPopupTrigger : MonoBehaviour
    {
        [SerializeField] private LinkTrigger _trigger;

        public void SetUp(SavableDialogCondition condition)
        {
            string link = condition.IsNull() ? string.Empty : condition.UniqueId;
            if (_trigger.IsNotNull())
            {
                _trigger.SetLink(link);
            }
        }
    }
}
