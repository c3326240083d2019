/*
 * Passes when the referenced mission qualifies: it must exist, and it must either be in
 * _validMissions or, when that list is empty or null, be flagged as a boss mission.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{

    [CreateAssetMenu(fileName = "FirstRunCampaignCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/FirstRunCampaignCondition")]
    internal class FirstRunCampaignCondition : SavableDialogCondition
    {
        [Header("Boss Condition")]
        [SerializeField]
        private MissionSheetReference _mission = null;
        [SerializeField]
        private List<MissionSheet> _validMissions = null;

        protected override bool Compute()
        {
            return CheckMission();
        }

        private bool CheckMission()
        {
            MissionSheet mission = _mission.SafeGetObject();
            if (mission.IsNull())
                return false;

            // An empty whitelist means any boss mission qualifies.
            if (_validMissions.IsNullOrEmpty())
                return mission.IsBossMission;

            return _validMissions.Contains(mission);
        }
    }
}
