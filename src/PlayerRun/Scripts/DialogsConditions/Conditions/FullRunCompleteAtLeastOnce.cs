/*
 * Passes once the campaign returned by GetFinal(1) of the full run structure has at least one
 * recorded win. If there is no such campaign, it is false.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "FullRunCompleteAtLeastOnce", menuName = "MetalSlug/PlayerRun/Narration/Conditions/FullRunCompleteAtLeastOnce")]
    internal class FullRunCompleteAtLeastOnce : SavableDialogCondition
    {
        [SerializeField]
        private MacroData _macro = null;
        [SerializeField]
        private FullRunStructure _fullRun = null;

        protected override bool Compute()
        {
            // A null final campaign yields false rather than a lookup with no id.
            CampaignSheet final = _fullRun.GetFinal(1);
            if (final.IsNull())
                return false;

            return _macro.GetCampaignWins(final.UniqueId) > 0;
        }
    }
}
