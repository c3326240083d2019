/*
 * Pushes the localized text that the table holds for a campaign sheet into a localized-string
 * target, and clears the target with null when the sheet is null or has no entry.
 */
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignSheetTextView : CampaignSheetUiElement
    {
        [UnityEngine.SerializeField] private CampaignTextTable _table = default;
        [UnityEngine.SerializeField] private LocalizeStringValueTarget _target = default;
        protected override void SetUp(CampaignSheet instance)
        {
            if (instance.IsNull() || !_table.TryGetValue(instance, out LocalizedStringHandler handler))
            {
                _target.SafeSetValue(null);
                return;
            }

            _target.SafeSetValue(handler);
        }
    }
}
