/*
 * Holds when every sheet in _players has a unit in the player party and at least _requiredAssists
 * party instances use a sheet listed in _validAssists. GetOwner returns the first player sheet
 * through SafeGet.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "AssistCountCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/AssistCountCondition")]
    internal class AssistCountCondition : SavableDialogCondition, ICharacterOwner
    {
        [SerializeField]
        private CharacterParty _playerParty = null;

        [SerializeField]
        private List<CharacterSheet> _players = null;

        [SerializeField]
        private List<CharacterSheet> _validAssists = null;

        [SerializeField]
        private int _requiredAssists;

        protected override bool Compute()
        {
            foreach (CharacterSheet player in _players)
            {
                // An empty _players list skips this requirement entirely.
                if (_playerParty.TryGetUnit(player, out _) == false)
                    return false;
            }

            return GetCount() >= _requiredAssists;
        }

        public CharacterSheet GetOwner()
        {
            return _players.SafeGet(0);
        }

        private int GetCount()
        {
            int count = 0;

            // Counts instances, not sheets, so two units sharing one assist sheet count twice;
            // with _requiredAssists at 0 the check passes as soon as the players are present.
            foreach (CharacterInstance unit in _playerParty.Instances)
            {
                if (_validAssists.Contains(unit.Sheet) == false)
                    continue;

                count++;
            }

            return count;
        }
    }
}
