/*
 * Button activator that allows activation only when the base check passes and the selected
 * campaign is present in the given list.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.FSM;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    internal class WaySelectionActivator : LButtonStateActivator
    {
        [SerializeField] private CampaignSheetReference _selected;
        [SerializeField] private CampaignSheetList _available;

        /// <summary>
        /// Checks run in order and stop at the first failure: the base check, then a non-null
        /// selection, then membership in _available.
        /// </summary>
        protected override bool AdditionalCheckForCanBeActivated()
        {
            if (!base.AdditionalCheckForCanBeActivated())
            {
                return false;
            }

            var selected = _selected.SafeGetObject();
            if (selected.IsNull())
            {
                // Still nothing is selected, don't allow btn interactivity
                return false;
            }

            return _available.Contains(selected);
        }
    }
}
