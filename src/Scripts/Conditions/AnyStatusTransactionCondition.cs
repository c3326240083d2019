/*
 * Fires a narration line when the status transactions tracked for the current map match one of the
 * configured entries. Compute pools the current transaction list from the units data and returns
 * false when it is identical to the list seen on the previous call. Otherwise it stores a copy and
 * tests each entry in order. An entry passes when enough transactions clear its caster, target,
 * status, turn and transaction-type filters and its probability roll succeeds. Every transaction
 * that clears an entry's filters also rewrites Owner, which GetOwner hands out as the speaker.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Statuses;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "AnyStatusTransactionCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/AnyStatusTransactionCondition")]
    internal class AnyStatusTransactionCondition : SavableDialogCondition, ICharacterOwner
    {
        #region Classes
        /// <summary>
        /// Chooses which units a caster or target may be; Any has no case of its own in the checks
        /// below and reaches the default branch, which searches both parties.
        /// </summary>
        private enum ECharacterFilter
        {
            PlayerTeam = 0,
            EnemyTeam = 1,
            Specific = 2,

            Any = 3,
            PlayerTeamWithoutAssists = 4
        }

        /// <summary>
        /// Decides whether the caster or the target of the matching transaction becomes Owner.
        /// </summary>
        private enum EOwner
        {
            Caster = 0,
            Target = 1
        }

        private enum EStatusFilter
        {
            SharedStatusList = 0,
            CustomStatusList = 1,
            Any = 2
        }

        /// <summary>
        /// Only one value exists: CurrentTurn requires the transaction's turn to equal _flow.Turns.
        /// </summary>
        private enum ETurn
        {
            CurrentTurn = 0
        }

        /// <summary>
        /// One rule; a transaction counts toward it only if every filter in it passes.
        /// </summary>
        [System.Serializable]
        private class SEntry
        {
            public EOwner speaker = EOwner.Caster;

            public ECharacterFilter casterFilter = ECharacterFilter.PlayerTeam;
            public CharacterSheet casterSheet = null;

            public ECharacterFilter targetFilter = ECharacterFilter.PlayerTeam;
            public CharacterSheet targetSheet = null;

            /// <summary>
            /// Only the list named by statusFilter is read; with Any neither list is consulted and
            /// every status passes.
            /// </summary>
            public StatusList sharedStatusList = null;
            public List<Status> customStatusList = null;
            public EStatusFilter statusFilter = EStatusFilter.Any;

            public EStatusTransaction transaction;
            public ETurn turn = ETurn.CurrentTurn;

            /// <summary>
            /// Number of passing transactions required; a value of 0 or less makes the count test
            /// always pass, leaving only the roll.
            /// </summary>
            public int minTransactionAmount = 1;

            /// <summary>
            /// Passed to RandomHelper.Roll100, which is only called once the count requirement is
            /// met because of the short-circuit in CheckValid.
            /// </summary>
            public int probability = 100;
            /// <summary>
            /// Compared on the resolved instances, so it rejects transactions a unit applied to
            /// itself.
            /// </summary>
            public bool casterDifferentThanTarget = true;
        }
        #endregion Classes

        [SerializeField]
        private CharacterParty _playerParty = null;

        [SerializeField]
        private CharacterParty _enemyParty = null;

        [SerializeField]
        private UnitsTrackedData _unitsData = null;

        [SerializeField]
        private TacticMapFlowManager _flow = null;

        #region Behaviour
        [SerializeField]
        private List<SEntry> _conditions = null;

        /// <summary>
        /// Copy of the last transaction list seen, created lazily with capacity 10, used only to
        /// detect an unchanged list.
        /// </summary>
        private List<SStatusTransaction> _previousTransactions = null;
        private List<SStatusTransaction> PreviousTransactions => _previousTransactions ??= new(10);

        private CharacterSheet Owner { get; set; } = null;

        public CharacterSheet GetOwner()
        {
            return Owner;
        }

        protected override bool Compute()
        {
            // The pooled list is released when this block ends, so nothing may keep a reference to
            // it.
            using (_unitsData.PoolStatusTransactions(out var transactions))
            {
                // An unchanged list yields false without any new roll, and because the copy is
                // refreshed before the entries are tested, a failed roll is not retried until the
                // transactions change.
                if (transactions.Identical(PreviousTransactions) == true)
                    return false;

                PreviousTransactions.Clear();
                PreviousTransactions.AddRange(transactions);

                // Entries are tested in list order and the first passing one ends the call, so
                // later entries never run and never touch Owner.
                foreach (SEntry entry in _conditions)
                {
                    if (CheckValid(entry, transactions) == true)
                        return true;
                }
            }

            return false;
        }
        #endregion Behaviour

        /// <summary>
        /// Counts the transactions that clear the entry's filters and requires at least
        /// minTransactionAmount of them; for example 2 passing against a minimum of 3 returns false
        /// with no roll.
        /// </summary>
        private bool CheckValid(SEntry entry, List<SStatusTransaction> transactions)
        {
            using (PoolValid(entry, transactions, out var valid))
            {
                return valid.Count >= entry.minTransactionAmount
                    && RandomHelper.Roll100(entry.probability);
            }
        }

        /// <summary>
        /// Returns the pool handle that owns valid; the caller must dispose it, and valid is only
        /// usable until then.
        /// </summary>
        private PoolableList<SStatusTransaction> PoolValid(SEntry entry, List<SStatusTransaction> transactions, out List<SStatusTransaction> valid)
        {
            var list = PoolableList<SStatusTransaction>.Pool(out valid);
            foreach (SStatusTransaction transaction in transactions)
            {
                if (CheckValid(entry, transaction) == false)
                    continue;

                valid.Add(transaction);
            }
            return list;
        }

        /// <summary>
        /// Any failing check returns before Owner is assigned; caster and target must both be found
        /// among the candidate units before the status is compared.
        /// </summary>
        private bool CheckValid(SEntry entry, SStatusTransaction transaction)
        {
            if (CheckCaster(entry, transaction, out CharacterInstance caster) == false
                || CheckTarget(entry, transaction, out CharacterInstance target) == false
                || CheckStatus(entry, transaction) == false)
                return false;

            // Skipped entirely when casterDifferentThanTarget is false.
            if (entry.casterDifferentThanTarget == true
                && caster == target)
                return false;

            switch (entry.turn)
            {
                case ETurn.CurrentTurn: if (transaction.turn != _flow.Turns) return false; break;
            }

            // The transaction kind is compared last, after both units have been resolved.
            if (entry.transaction != transaction.type)
                return false;

            // Both units are non-null here because CheckCaster and CheckTarget only return true
            // after assigning them.
            Owner = entry.speaker == EOwner.Caster ? caster.Sheet : target.Sheet;
            return true;
        }

        /// <summary>
        /// Builds the candidate units for the caster filter and returns the first one whose
        /// UniqueId equals transaction.user; if none matches, caster stays null and the result is
        /// false.
        /// </summary>
        private bool CheckCaster(SEntry entry, SStatusTransaction transaction, out CharacterInstance caster)
        {
            using (PoolableList<CharacterInstance>.Pool(out var candidates))
            {
                switch (entry.casterFilter)
                {
                    // Uses the party's PoolActualPlayerUnits list instead of all instances; these
                    // are added with AddRange, without the null and duplicate filtering used by
                    // the other branches.
                    case ECharacterFilter.PlayerTeamWithoutAssists:
                        using (_playerParty.PoolActualPlayerUnits(out var players))
                        {
                            candidates.AddRange(players);
                        }
                        break;
                    case ECharacterFilter.PlayerTeam: candidates.AddRangeNotNullNoDuplicate(_playerParty.Instances); break;
                    case ECharacterFilter.EnemyTeam: candidates.AddRangeNotNullNoDuplicate(_enemyParty.Instances); break;
                    // Searches both parties for the unit built from casterSheet; a null sheet or a
                    // sheet with no unit leaves candidates empty, so the caster check fails.
                    case ECharacterFilter.Specific:
                        using (PoolableList<CharacterInstance>.Pool(out var units))
                        {
                            units.AddRangeNotNullNoDuplicate(_playerParty.Instances);
                            units.AddRangeNotNullNoDuplicate(_enemyParty.Instances);

                            if (entry.casterSheet.IsNotNull() == true
                                && units.TryGetUnitBySheet(entry.casterSheet, out CharacterInstance unit) == true)
                                candidates.AddNotNullNoDuplicate(unit);
                        }
                        break;

                    // Reached by Any and by any value without its own case.
                    default:
                        candidates.AddRangeNotNullNoDuplicate(_playerParty.Instances);
                        candidates.AddRangeNotNullNoDuplicate(_enemyParty.Instances);
                        break;
                }

                caster = null;
                foreach (CharacterInstance unit in candidates)
                {
                    if (unit.UniqueId != transaction.user)
                        continue;

                    caster = unit;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same candidate building as CheckCaster, but driven by targetFilter and targetSheet and
        /// matched against transaction.target.
        /// </summary>
        private bool CheckTarget(SEntry entry, SStatusTransaction transaction, out CharacterInstance target)
        {
            using (PoolableList<CharacterInstance>.Pool(out var candidates))
            {
                switch (entry.targetFilter)
                {
                    case ECharacterFilter.PlayerTeamWithoutAssists:
                        using (_playerParty.PoolActualPlayerUnits(out var players))
                        {
                            candidates.AddRange(players);
                        }
                        break;
                    case ECharacterFilter.PlayerTeam: candidates.AddRangeNotNullNoDuplicate(_playerParty.Instances); break;
                    case ECharacterFilter.EnemyTeam: candidates.AddRangeNotNullNoDuplicate(_enemyParty.Instances); break;
                    case ECharacterFilter.Specific:
                        using (PoolableList<CharacterInstance>.Pool(out var units))
                        {
                            units.AddRangeNotNullNoDuplicate(_playerParty.Instances);
                            units.AddRangeNotNullNoDuplicate(_enemyParty.Instances);

                            if (entry.targetSheet.IsNotNull() == true
                                && units.TryGetUnitBySheet(entry.targetSheet, out CharacterInstance unit) == true)
                                candidates.AddNotNullNoDuplicate(unit);
                        }
                        break;

                    default:
                        candidates.AddRangeNotNullNoDuplicate(_playerParty.Instances);
                        candidates.AddRangeNotNullNoDuplicate(_enemyParty.Instances);
                        break;
                }

                target = null;
                foreach (CharacterInstance unit in candidates)
                {
                    if (unit.UniqueId != transaction.target)
                        continue;

                    target = unit;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true at once for Any; for the list filters, a null shared list or a null or
        /// empty custom list leaves candidates empty and the result is false.
        /// </summary>
        private bool CheckStatus(SEntry entry, SStatusTransaction transaction)
        {
            using (PoolableList<Status>.Pool(out var candidates))
            {
                switch (entry.statusFilter)
                {
                    case EStatusFilter.SharedStatusList: if (entry.sharedStatusList.IsNotNull() == true) candidates.AddRangeNotNullNoDuplicate(entry.sharedStatusList.GetValue); break;
                    case EStatusFilter.CustomStatusList: if (entry.customStatusList.IsNullOrEmpty() == false) candidates.AddRangeNotNullNoDuplicate(entry.customStatusList); break;
                    default: return true;
                }

                foreach (Status status in candidates)
                {
                    // Statuses are matched by UniqueId against the transaction's status id.
                    if (status.UniqueId != transaction.status)
                        continue;

                    return true;
                }
            }

            return false;
        }
    }
}
