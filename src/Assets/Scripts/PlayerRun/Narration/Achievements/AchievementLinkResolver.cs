/*
 * Turns a text link into an achievement popup description. The link is matched against the unique
 * ids in a table of saved conditions, and the matching condition is handed to the achievement
 * display to fetch its context and localized description.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementLinkResolver : LinkResolverModule
    {
        [SerializeField] private List<SavableDialogCondition> _table;

        [SerializeField] private DisplayAchievement _displayAchievement;

        public override bool TryGetValue(string link, out Description result)
        {
            SavableDialogCondition condition = null;

            // Linear scan in which the first match wins; if nothing matches, the condition stays
            // null and is still passed on.
            foreach(SavableDialogCondition c in _table)
            {
                if (c.UniqueId == link)
                {
                    condition = c;
                    break;
                }
            }

            if (!_displayAchievement.TryGetContext(condition, out AchievementContext context))
            {
                result = null;
                return false;
            }

            result = new Description<AchievementContext>(context, context.description.GetLocalizedString());

            return true;
        }
    }
}
