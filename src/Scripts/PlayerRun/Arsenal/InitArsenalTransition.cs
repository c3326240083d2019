/*
 * Prepares the arsenal state: it reads how many weapons the current mission's arsenal reward
 * grants, resets the shared selections, and refills the selectable reward list. It then preselects
 * the first party character and the first reward.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    internal class InitArsenalTransition : TransitionView
    {
        [SerializeField] private PartySaveData _playerParty;

        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private MissionRewardType _arsenalType;

        [SerializeField] private FillArsenalEntries _fillArsenal;
        [SerializeField] private ArsenalWeaponRewardReference _reward;
        [SerializeField] private ArsenalCharacterEntryReference _recipient;
        [SerializeField] private CharacterReference _selectedCharacter;
        [SerializeField] private ArsenalSlotEntryReference _slot;
        [SerializeField] private ArsenalWeaponRewardList _selectableRewards;

        protected override IEnumerator GetRun()
        {
            // Stays -1 when there is no mission or the mission has no arsenal-type reward; Fill
            // receives the value unchanged.
            var weaponsCount = -1;

            if (_mission.Object.IsNotNull() &&
                _mission.Object.TryGetRewardOfType(_arsenalType, out var reward))
            {
                weaponsCount = reward.RewardAmount;
            }

            _reward.SafeSetObject(null);
            _slot.SafeSetObject(null);
            _selectableRewards.Clear();

            // One frame is yielded on each side of the refill before the selections are set from
            // the new list.
            yield return null;
            yield return _fillArsenal.Fill(_selectableRewards, weaponsCount);
            yield return null;

            var character = _playerParty.GetCharacter(0);
            _recipient.SetObject(new ArsenalCharacterEntry(character));
            _playerParty.SetFirstSheet(_selectedCharacter);
            _reward.SafeSetObject(_selectableRewards.GetValue.SafeGet(0));
        }
    }
}
