/*
 * Transition that takes one medal from the purse, assigns one medal to the selected character in
 * the party data, then waits for the player save to finish.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class OutpostLevelUpTransition : TransitionView
    {
        [SerializeField]
        private PlayerSave _save;

        [SerializeField]
        private PartySaveData _playerPary;

        [SerializeField]
        private CharacterReference _selectedCharacter;
        
        [SerializeField]
        private Purse _purse;

        protected override System.Collections.IEnumerator GetRun()
        {
            _purse.RemoveMedals(1);
            _playerPary.AddMedal(_selectedCharacter.Object, 1);
            // Saving runs after both changes, so the saved state has the medal both spent and
            // assigned.
            yield return _save.Save();
        }
    }
}
