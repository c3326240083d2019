/*
 * Decides which campaigns are open from an ordered list and the list of completed campaigns: index
 * 0 is open, and each later one opens when its predecessor in the order is completed. The same
 * check builds the list of open campaigns and finds the first locked one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>Campaigns unlock in order: the first is always open, each next one opens once the one before it is completed.</summary>
    [CreateAssetMenu(fileName = "CampaignsUnclockRule", menuName = "ValleLia/Campaigns/CampaignsUnclockRule")]
    public class CampaignsUnclockRule : RentetorScriptableObject
    {
        [SerializeField] private List<CampaignSheet> _order = new List<CampaignSheet>();

        /// <summary>
        /// Only the immediate predecessor is checked, so completing the second campaign opens the
        /// third even when the first is not completed.
        /// </summary>
        private bool IsAvailable(int index, List<CampaignSheet> completed) => index == 0 || completed.Contains(_order[index - 1]);

        public void FillAvailableCampaigns(List<CampaignSheet> completed, List<CampaignSheet> availables)
        {
            for (int i = 0; i < _order.Count; i++)
            {
                if (IsAvailable(i, completed)) availables.AddNotNullNoDuplicate(_order[i]);
            }
        }

        /// <summary>The campaign that completing <paramref name="current"/> opens.</summary>
        public bool TryGetNextUnlock(CampaignSheet current, ref CampaignSheet nextUnlock)
        {
            int index = _order.IndexOf(current);
            // A campaign missing from the order, or the last one, opens nothing and leaves
            // nextUnlock as the caller passed it.
            if (index < 0 || index + 1 >= _order.Count) return false;
            nextUnlock = _order[index + 1];
            return true;
        }

        /// <summary>The first campaign still locked.</summary>
        public bool TryGetNextUnlock(List<CampaignSheet> completed, out CampaignSheet nextUnlock)
        {
            for (int i = 0; i < _order.Count; i++)
            {
                // The first index that fails the check is returned; later locked campaigns are not
                // looked at.
                if (!IsAvailable(i, completed))
                {
                    nextUnlock = _order[i];
                    return true;
                }
            }
            // With every campaign open, or an empty order, nothing is locked.
            nextUnlock = null;
            return false;
        }
    }
}
