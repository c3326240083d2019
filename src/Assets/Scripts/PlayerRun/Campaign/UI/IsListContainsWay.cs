/*
 * UI element that sets a bool target to whether a campaign list contains the shown sheet, and to
 * false for a null sheet.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.ValueTarget;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    public class IsListContainsWayView : CampaignSheetUiElement
    {
        [SerializeField] private CampaignSheetList _list = default;
        [SerializeField] private BoolTarget _contains = default;

        protected override void SetUp(CampaignSheet instance)
        {
            if (instance.IsNull())
            {
                _contains.SafeSetValue(false);
                return;
            }
            _contains.SafeSetValue(_list.Contains(instance));
        }
    }
}
