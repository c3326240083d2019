/*
 * Builds the way lists for the way selection screen from the run structure and the completed
 * campaigns. _allWays receives every way slot shown. A completed campaign stays in its slot
 * instead of that way's next-level sheet. _availableWays receives the slots not yet completed.
 * Once at least one campaign is done, the final campaign for the current level is added to both
 * lists. The selection is then cleared.
 */
using System.Collections;
using System.Collections.Generic;

using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using Rentetor.Tools.FSM;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    internal class WaySelectionInitTransition : TransitionView
    {
        [SerializeField] private FullRunData _fullRun = default;
        [SerializeField] private FullRunStructure _structure = default;
        [Space]
        [SerializeField] private CampaignSheetReference _selectedWay = default;
        [SerializeField] private CampaignSheetList _allWays = default;
        [SerializeField] private CampaignSheetList _availableWays = default;
        [SerializeField] private CampaignSheetList _staticAllWays = default;

        protected override IEnumerator GetRun()
        {
            // Fill ways
            var targetAvailableWays = _allWays.GetValue;
            targetAvailableWays.Clear();
            var completedWaysCount = _fullRun.CompletedCampaignCount();
            // The number of completed campaigns is used as the level, so each open way shows the
            // sheet one step past its completed count.
            _structure.FillWays(targetAvailableWays, completedWaysCount);

            // The pooled completed-campaign list is only valid inside this using block.
            using (var completedWays = PoolableList<CampaignSheet>.Pool(out var list))
            {
                _fullRun.FillCompletedCampaigns(list);

                // Example with 1 completed campaign and 2 open ways: the fill gives [way0 level1,
                // way1 level1]. If the completed sheet sits in way 0, slot 0 is replaced by it.
                // Available becomes [way1 level1], and then the final for level 1 is added to both
                // lists.
                foreach (var completed in list)
                {
                    if (_structure.TryGetWayIndex(completed, out int index, out _))
                    {
                        targetAvailableWays[index] = completed;
                    }
                }

                // Toggle available ways
                var targetAvailableAvailableWays = _availableWays.GetValue;
                targetAvailableAvailableWays.Clear();
                targetAvailableAvailableWays.AddRange(targetAvailableWays);
                // Completed sheets are removed from the available copy only, so the full list
                // still shows them.
                targetAvailableAvailableWays.RemoveRange(list);

                // GetFinal(0) is still evaluated with no completed campaigns, but its result is
                // only added when the count is above zero.
                var finalWay = _structure.GetFinal(completedWaysCount);
                if (completedWaysCount > 0)
                {
                    targetAvailableAvailableWays.Add(finalWay);
                    targetAvailableWays.Add(finalWay);
                }

                _allWays.Set(targetAvailableWays);
                _availableWays.Set(targetAvailableAvailableWays);
            }

            // Clears any earlier selection, so the screen opens with nothing picked.
            _selectedWay.Reset();

            if (_staticAllWays.IsNotNull())
            {
                _staticAllWays.ForceUpdate();
            }
            yield break;
        }
    }
}
