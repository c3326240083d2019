/*
 * Fires when every sheet in _players is in the player party and, for every configured entry,
 * transactions of the entry's type and status are recorded in each of turns 1 through the entry's
 * value. Compute takes a pooled list of transactions from UnitsTrackedData and checks the entries
 * in order, stopping at the first failure. An empty entry list passes.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "StatusTransactionsCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/StatusTransactionsCondition")]
    class StatusTransactionsCondition : SavableDialogCondition, ICharacterOwner
    {
        private enum ETurn
        {
            AllTurns,
        }

        [Serializable]
        private struct SEntry
        {
            public Status status;
            public EStatusTransaction transaction;
            public ETurn turn;
            /// <summary>
            /// Number of turns, counted from turn 1, that must each hold a matching transaction.
            /// </summary>
            public int value;
        }
        
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private UnitsTrackedData _unitsData;
        [SerializeField] private TacticMapFlowManager _flow;
        
        [Header("Required players in team")]
        [SerializeField] private List<CharacterSheet> _players;
        
        [Header("Conditions")]
        [SerializeField] private List<SEntry> _entries;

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

            // The pooled list is released when the using block ends, including on the early
            // return.
            using (_unitsData.PoolStatusTransactions(out List<SStatusTransaction> transactions))
            {
                foreach (SEntry entry in _entries)
                {
                    if (!Valid(entry, transactions))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public CharacterSheet GetOwner()
        {
            // The first required player speaks.
            return _players.SafeGet(0);
        }

        private bool Valid(SEntry entry, List<SStatusTransaction> transactions)
        {
            // The current turn must have reached value, since turns 1 through value must all be
            // covered.
            if (_flow.Turns < entry.value)
            {
                return false;
            }
            
            List<SStatusTransaction> validTransactions;
            using (PoolValid(entry, transactions, out validTransactions))
            using (PoolableList<int>.Pool(out List<int> turns))
            {
                foreach (SStatusTransaction validTransaction in validTransactions)
                {
                    // Collects the distinct turns that have a matching transaction. With a value
                    // of 3, matches on turns 1, 2, 3 and 3 pass, while matches on turns 1 and 3
                    // fail at turn 2.
                    turns.AddNotNullNoDuplicate(validTransaction.turn);
                }

                // A value of 0 or less skips the loop and passes, as long as the turn check above
                // allowed it.
                for (int i = 1; i <= entry.value; i++)
                {
                    if (!turns.Contains(i))
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        
        private PoolableList<SStatusTransaction> PoolValid(SEntry entry, List<SStatusTransaction> transactions, out List<SStatusTransaction> valid)
        {
            PoolableList<SStatusTransaction> pool = PoolableList<SStatusTransaction>.Pool(out valid);

            foreach (SStatusTransaction transaction in transactions)
            {
                if (Valid(entry, transaction))
                {
                    valid.Add(transaction);
                }
            }
            
            return pool;
        }

        /// <summary>
        /// A transaction matches on type and on the status UniqueId; an entry with no status
        /// matches nothing.
        /// </summary>
        private bool Valid(SEntry entry, SStatusTransaction transaction)
        {
            return entry.transaction == transaction.type 
                   && entry.status.IsNotNull()
                   && entry.status.UniqueId == transaction.status;
        }
    }
}
