/*
 * True when the referenced mission is a boss mission and the saved party includes both the _marco
 * and _tarma character sheets.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "MarcoArcOpening", menuName = "MetalSlug/PlayerRun/Narration/Conditions/MarcoArcOpening")]
    internal class MarcoArcOpening : SavableDialogCondition
    {
        [SerializeField]
        private MissionSheetReference _mission = null;

        [SerializeField]
        private PartySaveData _partySaveData = null;

        [SerializeField]
        private CharacterSheet _marco = null;
        [SerializeField]
        private CharacterSheet _tarma = null;

        protected override bool Compute()
        {
            // A null reference or missing mission object fails before the party is scanned.
            if (_mission?.Object == null || !_mission.Object.IsBossMission)
                return false;

            bool hasMarco = false;
            bool hasTarma = false;

            // The whole party is scanned, and each flag stays true once set, so order and
            // duplicates do not matter.
            for (int i = 0, count = _partySaveData.Count; i < count; ++i)
            {
                var character = _partySaveData.GetCharacter(i);
                hasMarco |= (character == _marco);
                hasTarma |= (character == _tarma);
            }

            return hasMarco & hasTarma;
        }
    }
}
