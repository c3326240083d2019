/*
 * Coroutine step that asks the platform manager to unlock the achievement linked to a narration
 * condition, finishing in the same frame it starts.
 */
using System.Collections;
using Rentetor.ValleLia.PlayerRun.Narration;
using Seaven;
using UnityEngine;

namespace Rentetor.Tools.Platforms
{
    /// <summary>Unlocks on the platform the achievement that a narration condition stands for.</summary>
    [CreateAssetMenu(fileName = "AchievementPlatform", menuName = "Rentetor/Platforms/AchievementPlatform")]
    public class AchievementPlatform : RentetorScriptableObject
    {
        public IEnumerator UnlockAchievement(SavableDialogCondition condition)
        {
            // Does nothing when the condition or its achievement data is null.
            if (condition != null && condition.AchievementData != null)
            {
                PlatformManager.Instance.UnlockAchievement(condition.AchievementData);
            }
            yield break;
        }
    }
}
