/*
 * Holds when every sheet in _players has a unit in the player party and at least one party unit
 * whose sheet is in _validAssists has been on the map for _requiredLifespan turns. A unit's
 * lifespan is the flow's current turn minus the spawn turn recorded in the units data. GetOwner
 * returns the first player sheet through SafeGet.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "AssistLifespanCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/AssistLifespanCondition")]
    internal class AssistLifespanCondition : SavableDialogCondition, ICharacterOwner
    {
        [SerializeField]
        private CharacterParty _playerParty = null;

        [SerializeField]
        private List<CharacterSheet> _players = null;

        [SerializeField]
        private List<CharacterSheet> _validAssists = null;

        [SerializeField]
        private int _requiredLifespan;

        [SerializeField]
        private UnitsTrackedData _unitsData = null;

        [SerializeField]
        private TacticMapFlowManager _flow = null;

        protected override bool Compute()
        {
            foreach (CharacterSheet player in _players)
            {
                if (_playerParty.TryGetUnit(player, out _) == false)
                    return false;
            }

            // Stops at the first assist old enough; with no assist units present the result is
            // false.
            foreach (CharacterInstance unit in _playerParty.Instances)
            {
                if (_validAssists.Contains(unit.Sheet) == false)
                    continue;

                int spawningTurn = _unitsData.GetTurnOfSpawn(unit);
                // For example, a unit spawned on turn 3 has a lifespan of 2 on turn 5, which
                // passes a requirement of 2.
                int count = _flow.Turns - spawningTurn;
                if (count >= _requiredLifespan)
                    return true;
            }

            return false;
        }

        public CharacterSheet GetOwner()
        {
            return _players.SafeGet(0);
        }
    }
}
