/*
 * Fires when enough units, or enough statuses, match a filter in the player party, the enemy party
 * or both, provided every sheet in _players is in the player party. Compute delegates to GetCount,
 * which sums a value for each unit instance of each party. Check decides, status by status, using
 * the allowed and excluded lists, the status source recorded in UnitsTrackedData and the turn the
 * status was applied.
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
    [CreateAssetMenu(fileName = "StatusCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/StatusCondition")]
    class StatusCondition: SavableDialogCondition, ICharacterOwner
    {
        private enum ECount
        {
            Unit,
            Status,
        }

        private enum ESource
        {
            Players,
            Enemies,
            All,
        }
        
        [Header("Teams")]
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private CharacterParty _enemyParty;
        [Header("Required players in team")]
        [SerializeField] private List<CharacterSheet> _players;
        [Header("Get Value parameters")]
        [SerializeField] private ESource _source;
        [SerializeField] private ECount _count;
        /// <summary>
        /// With the default of 0, the check passes whenever the required players are present.
        /// </summary>
        [SerializeField] private int _requiredUnitsWithStatus;
        [SerializeField] private List<Status> _validStatuses;
        [SerializeField] private List<Status> _invalidStatuses;
        
        [Header("Invoker condition")]
        [SerializeField] private CharacterSheet _invoker;
        [SerializeField] private UnitsTrackedData _unitsData;
        
        [Header("Turn condition")]
        [SerializeField] private bool _checkTurn;
        [SerializeField] private TacticMapFlowManager _flow;
        
        protected override bool Compute()
        {
            foreach (CharacterSheet player in _players)
            {
                CharacterInstance characterInstance;
                if (!_playerParty.TryGetUnit(player, out characterInstance))
                {
                    return false;
                }
            }
            
            int count = GetCount();
            
            return count >= _requiredUnitsWithStatus;
        }
        
        public CharacterSheet GetOwner()
        {
            // The first required player speaks.
            return _players.SafeGet(0);
        }

        private int GetCount()
        {
            // Both parties are counted every time; _source only picks which result is returned.
            int countPlayers = GetCount(_playerParty);
            int countEnemies = GetCount(_enemyParty);

            switch (_source)
            {
                case ESource.Players:
                    return countPlayers;
                case ESource.Enemies:
                    return countEnemies;
                default:
                    return countPlayers + countEnemies;
            }
        }
        
        private int GetCount(CharacterParty team)
        {
            int count = 0;
            foreach (CharacterInstance unit in team.Instances)
            {
                count += GetValue(unit);
            }

            return count;
        }

        /// <summary>
        /// Unit mode clamps each unit to 0 or 1. Three units holding 2, 0 and 1 matching statuses
        /// count 2 in Unit mode and 3 in Status mode.
        /// </summary>
        private int GetValue(CharacterInstance unit)
        {
            int count = Count(unit);
            switch (_count)
            {
                case ECount.Unit:
                {
                    return count > 0 ? 1 : 0;
                }
            }

            return count;
        }

        private int Count(CharacterInstance unit)
        {
            // With no filter set, every status counts, and the unit's own total is used without
            // looking up status sources.
            if (_validStatuses.IsNullOrEmpty() && _invalidStatuses.IsNullOrEmpty() && _invoker.IsNull() && !_checkTurn)
            {
                return unit.CountStatuses();
            }

            using (unit.PoolStatuses(out List<Status> statuses))
            {
                int count = 0;
                foreach (Status status in statuses)
                {
                    if (Check(unit, status))
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        private bool Check(CharacterInstance unit, Status status)
        {
            // A non-empty allowed list restricts matches to its members; an empty or null one
            // allows any status.
            if (!_validStatuses.IsNullOrEmpty() && !_validStatuses.Contains(status))
            {
                return false;
            }
            
            if (_invalidStatuses.Contains(status))
            {
                return false;
            }

            int appliedTurn;
            // The source lookup runs for every status that reaches this point, even when neither
            // the invoker filter nor the turn filter is set.
            CharacterInstance source = _unitsData.GetStatusSource(unit, status, out appliedTurn);
            
            if (_invoker.IsNotNull())
            {
                // When an invoker is required, a status with no recorded source fails.
                if (source.IsNull() || source.Sheet != _invoker)
                {
                    return false;
                }
            }

            // When _checkTurn is set, only statuses applied during the current turn count.
            if (_checkTurn && appliedTurn != _flow.Turns)
            {
                return false;
            }

            return true;
        }
    }
}
