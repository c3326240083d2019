/*
 * Condition that holds only when a unit is selected and that unit's assigned medal count is still
 * below the purse's per-character cap.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "SelectedUnitCanReceiveMedalCondition", menuName = "MetalSlug/PlayerRun/Outpost/SelectedUnitCanReceiveMedalCondition")]
    internal class SelectedUnitCanReceiveMedalCondition : FsmCondition
    {
        [SerializeField]
        private CharacterReference _selectedUnit;

        [SerializeField]
        private Purse _purse;

        [SerializeField]
        private PartySaveData _party;

        public override bool IsValid()
        {
            // A missing reference asset or an empty selection both give false.
            if (_selectedUnit.IsNull() || _selectedUnit.Object.IsNull())
            {
                return false;
            }

            // Example: with a cap of 3, two assigned medals give 2 < 3, which is true; three
            // assigned give false.
            return _party.TotalAssignedMedals(_selectedUnit.Object) < _purse.MaxMedalsperCharacter;
        }
    }
}
