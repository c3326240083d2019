/*
 * Fires when _user and every _requiredPlayers sheet are in the player party and some live unit
 * built from _user's sheet has made at least _value attacks, summed over all of its attack turn
 * data. The attack count is taken per unit, and the highest count is compared with the threshold.
 * GetOwner returns _owner, or _user when _owner is unset.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "AttacksCountDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/AttacksCountDialogCondition")]
    internal class AttacksCountDialogCondition : SavableDialogCondition, ICharacterOwner
    {
        [Header("Players")]
        [SerializeField]
        private CharacterParty _playerParty = null;

        [SerializeField]
        private CharacterSheet _user = null;

        [SerializeField]
        private List<CharacterSheet> _requiredPlayers = null;

        [SerializeField]
        private CharacterSheet _owner = null;

        [SerializeField]
        private UnitsTrackedData _unitsData = null;

        [SerializeField]
        private int _value = 8;

        #region Behaviour
        protected override bool Compute()
        {
            if (CheckPlayers() == false)
                return false;

            // Starts as null and is passed by reference, so PoolAttacks supplies the list on each
            // iteration; the handle is released at the end of each iteration.
            List<UnitAttackTurnData> attackDatas = null;
            using (_playerParty.PoolUnitsAliveWithSheet(_user, out var units))
            {
                // Starts at 0, so with no matching live units only a _value of 0 or less passes.
                // For example, turns of 2 and 3 attacks give 5, which fails the default _value of
                // 8.
                int max = 0;
                foreach (CharacterInstance unit in units)
                {
                    using (_unitsData.PoolAttacks(unit, false, ref attackDatas))
                    {
                        int attacksCount = 0;
                        foreach(UnitAttackTurnData turnData in attackDatas)
                        {
                            attacksCount += turnData.attacks.Count;
                        }

                        max = Mathf.Max(max, attacksCount);
                    }
                }

                return max >= _value;
            }
        }

        public CharacterSheet GetOwner()
        {
            if (_owner.IsNotNull() == false)
                return _user;

            return _owner;
        }
        #endregion Behaviour

        #region Checks
        /// <summary>
        /// With an empty _requiredPlayers list only the _user sheet has to be present.
        /// </summary>
        private bool CheckPlayers()
        {
            if (_playerParty.TryGetUnit(_user, out CharacterInstance _) == false)
                return false;

            foreach (CharacterSheet player in _requiredPlayers)
            {
                if (_playerParty.TryGetUnit(player, out CharacterInstance _) == false)
                    return false;
            }

            return true;
        }
        #endregion Checks
    }
}
