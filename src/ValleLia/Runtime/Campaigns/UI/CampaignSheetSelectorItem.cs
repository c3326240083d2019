using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A campaign's entry in a selector: its view shows the campaign.</summary>
    public class CampaignSheetSelectorItem : SelectorItem<CampaignSheet>
    {
        [SerializeField] private CampaignSheetUI _ui;

        protected override void OnUpdated()
        {
            base.OnUpdated();
            _ui.SetInstance(_item);
        }
    }
}
