/*
 * Fires when a chosen attack statistic, added up over the attack turn data of _user and
 * _additionalUsers, reaches _value. Compute clears the distinct-target memory, requires _user and
 * every _requiredPlayers sheet to be in the party, gathers the turn data through the units data
 * and sums a value per turn. Within a turn, values from attacks that pass the weapon and
 * attack-type filters are either totalled or reduced to their maximum. Two value types use
 * dedicated per-turn methods instead. GetOwner falls back to _user when _owner is unset.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "AttackDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/AttackDialogCondition")]
    internal class AttackDialogCondition : SavableDialogCondition, ICharacterOwner
    {
        #region Enums
        /// <summary>
        /// Any accepts both standard attacks and special actions.
        /// </summary>
        private enum EAttackType
        {
            Standard = 0,
            SpecialAction = 1,
            Any = 2
        }

        /// <summary>
        /// Self reads the attack data fields ending in Self; IncludeSync reads the plain totals.
        /// </summary>
        private enum EAttacker
        {
            Self = 0,
            IncludeSync = 1
        }

        /// <summary>
        /// Chooses between the per-turn total and the best single attack; either way, Compute adds
        /// the chosen per-turn results across all turns.
        /// </summary>
        private enum EConditionType
        {
            Turn = 0,
            SingleAttack = 1
        }

        private enum EValueType
        {
            DamageDone = 0,
            TargetsHitCount = 1,
            TargetsKilledCount = 2,
            TargetsHitCountUnique = 3,
            AttacksCount = 4,
            DamageDoneSingleTarget = 5
        }
        #endregion Enums

        [Header("Players")]
        [SerializeField]
        private CharacterParty _playerParty = null;

        [SerializeField]
        private CharacterSheet _user = null;

        [SerializeField]
        private List<CharacterSheet> _additionalUsers = null;

        [SerializeField]
        private List<CharacterSheet> _requiredPlayers = null;

        [SerializeField]
        private CharacterSheet _owner = null;

        [SerializeField]
        private UnitsTrackedData _unitsData = null;

        [SerializeField]
        private WeaponSheet _requiredWeapon = null;

        [Header("Attack Condition")]
        [SerializeField]
        private EConditionType _condition = EConditionType.Turn;

        [SerializeField]
        private int _value = 8;

        [SerializeField]
        private EAttackType _attackType;

        [SerializeField]
        private EAttacker _attacker = EAttacker.Self;

        [SerializeField]
        private EValueType _valueType = EValueType.DamageDone;

        /// <summary>
        /// Target ids already counted during the current Compute, created lazily with capacity 10.
        /// </summary>
        private List<string> _distincTargets = null;
        private List<string> DistinctTargets => _distincTargets ??= new(10);

        #region Behaviour
        protected override bool Compute()
        {
            // Cleared first so targets from an earlier call do not lower this call's unique count.
            DistinctTargets.Clear();
            if (CheckPlayers() == false)
                return false;

            using (PoolAttackDatas(out var attackDatas))
            {
                int value = 0;
                foreach (UnitAttackTurnData turnData in attackDatas)
                {
                    value += GetValue(turnData);
                }

                return value >= _value;
            }
        }

        public CharacterSheet GetOwner()
        {
            if (_owner.IsNotNull() == false)
                return _user;

            return _owner;
        }
        #endregion Behaviour

        #region Player checks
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
        #endregion Player checks

        #region Data check
        private PoolableList<UnitAttackTurnData> PoolAttackDatas(out List<UnitAttackTurnData> attackDatas)
        {
            // users combines _additionalUsers with _user; sheets with no unit in the party are
            // skipped, and the returned handle owns attackDatas, so the caller must dispose it.
            using (_additionalUsers.Pool(out var users))
            {
                users.AddNotNullNoDuplicate(_user);

                var list = PoolableList<UnitAttackTurnData>.Pool(out attackDatas);
                foreach (CharacterSheet user in users)
                {
                    if (_playerParty.TryGetUnit(user, out CharacterInstance unit) == false)
                        continue;

                    _unitsData.FillAttacks(unit, true, attackDatas);
                }

                return list;
            }
        }

        private int GetValue(UnitAttackTurnData data)
        {
            // These two value types work from whole-turn data, so the per-attack loop below is not
            // used for them.
            if (_valueType == EValueType.TargetsHitCountUnique)
                return TargetHitsCountUnique(data);

            if (_valueType == EValueType.DamageDoneSingleTarget)
                return DamageDoneSingleTarget(data);

            // Each attack contributes 0 when it fails the weapon or attack-type filter.
            int max = int.MinValue;
            int total = 0;
            foreach (UnitAttackData attackData in data.attacks)
            {
                int value = GetValue(attackData);
                max = Mathf.Max(max, value);
                total += value;
            }

            switch (_condition)
            {
                case EConditionType.Turn: return total;
                case EConditionType.SingleAttack: return max;
            }

            return total;
        }

        /// <summary>
        /// AttacksCount scores 1 for each valid attack; the two per-turn value types fall to the
        /// default case here because GetValue for the turn has already handled them.
        /// </summary>
        private int GetValue(UnitAttackData data)
        {
            if (ValidAttack(data) == false)
                return 0;

            bool self = _attacker == EAttacker.Self;

            switch (_valueType)
            {
                case EValueType.DamageDone: return self == false ? data.totalDamage : data.totalDamageSelf;
                case EValueType.TargetsHitCount: return self == false ? data.enemiesHit : data.enemiesHitSelf;
                case EValueType.TargetsKilledCount: return self == false ? data.enemiesKilled : data.enemiesKilledSelf;
                case EValueType.AttacksCount: return 1;
                default: return 0;
            }
        }

        private bool ValidAttack(UnitAttackData data)
        {
            return IsValidWeapon(data)
                && IsValidType(data);
        }

        private bool IsValidType(UnitAttackData data)
        {
            switch (_attackType)
            {
                case EAttackType.SpecialAction:
                    return data.specialAction == true;

                case EAttackType.Standard:
                    return data.specialAction == false;
            }

            return true;
        }

        private bool IsValidWeapon(UnitAttackData data)
        {
            // With no required weapon set, every weapon passes.
            if (_requiredWeapon.IsNull() == true)
                return true;

            return _requiredWeapon.UniqueId == data.weaponId;
        }

        /// <summary>
        /// Counts only target ids not yet seen in this Compute and reads enemiesHitDistinct
        /// directly, without the weapon and type filters. For example, turn one hitting A and B
        /// gives 2, then turn two hitting B and C gives 1, for a total of 3.
        /// </summary>
        private int TargetHitsCountUnique(UnitAttackTurnData data)
        {
            int total = 0;
            foreach (string target in data.enemiesHitDistinct)
            {
                if (DistinctTargets.Contains(target) == true)
                    continue;

                total++;
                DistinctTargets.Add(target);
            }

            return total;
        }

        /// <summary>
        /// Adds up damage per target across the turn's valid attacks. Turn returns the largest
        /// per-target sum; for example, 30 and 20 dealt to A and 25 dealt to B give 50.
        /// SingleAttack returns bestSingleHit, the largest single damage value read in the loop.
        /// </summary>
        private int DamageDoneSingleTarget(UnitAttackTurnData data)
        {
            int max = 0;
            int bestSingleHit = 0;
            using (PoolableDictionary<string, int>.Pool(out var targetsAndDamages))
            using (PoolableDictionary<string, int>.Pool(out var previousTargetsAndDamages))
            {
                foreach (UnitAttackData attack in data.attacks)
                {
                    if (ValidAttack(attack) == false)
                        continue;

                    foreach (SDamage damage in attack.damages)
                    {
                        // targetsAndDamages is keyed by target id through AddInt, and its values
                        // are scanned for the largest below.
                        targetsAndDamages.AddInt(damage.target, damage.damageTotal);

                        previousTargetsAndDamages.TryGetValue(damage.target, out int previousEntryDamage);
                        bestSingleHit = Mathf.Max(bestSingleHit, Mathf.Max(previousEntryDamage, damage.damageTotal));
                    }
                }

                foreach (int target in targetsAndDamages.Values)
                {
                    max = Mathf.Max(max, target);
                }
            }

            switch (_condition)
            {
                case EConditionType.Turn: return max;
                case EConditionType.SingleAttack: return bestSingleHit;
            }

            return max;
        }
        #endregion Data check
    }
}
