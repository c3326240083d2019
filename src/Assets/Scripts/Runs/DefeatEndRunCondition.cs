/*
 * Decides whether a run ended in defeat. Reaching the maximum alert level, or having zero or fewer
 * reinforcement points, counts as defeat unless the matching ignore flag is set. Otherwise the
 * debug flag or the campaign data's own defeat check decides.
 */
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Reinforcement;
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "DefeatEndRunCondition", menuName = "MetalSlug/PlayerRun/EndRun/DefeatEndRunCondition")]
    internal class DefeatEndRunCondition : FsmCondition
    {
        [SerializeField] private CampaignRunData _campaignSave;
        [SerializeField] private bool _alwaysTrue;
        [SerializeField] private AlertLevelContext _alert;
        [SerializeField] private bool _ignoreAlertCondition;
        [SerializeField] private ReinforcementContext _reinforcement;
        [SerializeField] private bool _ignoreReinforcementCondition;

        public override bool IsValid()
        {
            if (_ignoreAlertCondition == false && _alert.IsMaxLevel)
                return true;
            if (_ignoreReinforcementCondition == false && _reinforcement.Points <= 0)
                return true;

            return _alwaysTrue || _campaignSave.IsCampaignDefeat();
        }

        /// <summary>
        /// DebugValidate forces the final check to true and ClearDebug turns it back off. Neither
        /// one changes the alert or reinforcement checks that come before it.
        /// </summary>
        internal void DebugValidate()
        {
            _alwaysTrue = true;
        }

        internal void ClearDebug()
        {
            _alwaysTrue = false;
        }
    }
}
