/*
 * Checks two things: that a referenced mission qualifies as a boss fight, and that the saved party
 * holds the required characters. Compute is true only when both checks pass, and the party check
 * is skipped when the mission fails.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{

    [CreateAssetMenu(fileName = "DefeatBossCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/DefeatBossCondition")]
    internal class DefeatBossCondition : SavableDialogCondition
    {
        [Header("Boss Condition")]
        [SerializeField]
        private MissionSheetReference _mission = null;
        [SerializeField]
        private List<MissionSheet> _validMissions = null;

        [Header("Team Condition")]
        [SerializeField]
        private PartySaveData _partySaveData = null;
        [SerializeField]
        private List<CharacterSheet> _requiredPlayers = null;

        protected override bool Compute()
        {
            // The && short-circuits, so the party is not pooled when the mission check fails.
            return CheckMission() && CheckPlayers();
        }

        /// <summary>
        /// A missing mission fails. An empty or null whitelist falls back to the mission's own boss
        /// flag, and otherwise the mission must be in _validMissions.
        /// </summary>
        private bool CheckMission()
        {
            MissionSheet mission = _mission.SafeGetObject();
            if (mission.IsNull())
                return false;

            if (_validMissions.IsNullOrEmpty())
                return mission.IsBossMission;

            return _validMissions.Contains(mission);
        }

        /// <summary>
        /// No required players means any party passes. Otherwise the pooled party list goes through
        /// the Contains overload that takes the _requiredPlayers list, and the list is released
        /// when the using ends.
        /// </summary>
        private bool CheckPlayers()
        {
            if (_requiredPlayers.IsNullOrEmpty())
                return true;

            using (_partySaveData.PoolPlayers(out var characters))
                return characters.Contains(_requiredPlayers);
        }
    }
}
