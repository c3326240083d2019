using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>
    /// What happened to the units during the mission, by turn: the attacks each made (what they hit and killed), the
    /// synchronised attacks, the statuses applied and removed, the units a special action moved, the extra actions won,
    /// the turn each unit came in and the turn each fallen unit fell.
    /// </summary>
    [CreateAssetMenu(fileName = "UnitsTrackedData", menuName = "ValleLia/TacticMap/UnitsTrackedData")]
    public class UnitsTrackedData : RentetorScriptableObject
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private CharacterParty _enemyParty;

        private readonly Dictionary<string, int> _turnOfDeath = new Dictionary<string, int>();
        private readonly Dictionary<string, int> _turnOfSpawn = new Dictionary<string, int>();
        private readonly List<UnitAttackTurnData> _attacks = new List<UnitAttackTurnData>();
        private readonly List<SSync> _syncs = new List<SSync>();
        private readonly List<SStatusTransaction> _statusTransactions = new List<SStatusTransaction>();
        private readonly List<SSpecialActionMove> _unitsMoved = new List<SSpecialActionMove>();
        private readonly List<SBonusAction> _bonusActions = new List<SBonusAction>();

        /// <summary>The enemies a special action moved onto a mine.</summary>
        public int EnemiesMovedInMine { get; private set; }

        /// <summary>The enemies a special action moved, then killed in a synchronised attack the same turn.</summary>
        public int RalfAchievement { get; private set; }

        /// <summary>The turn the unit fell, -1 if it did not.</summary>
        public int TurnOfDeath(CharacterInstance unit) => unit != null && _turnOfDeath.TryGetValue(unit.UniqueId, out int turn) ? turn : -1;

        /// <summary>The turn the unit came in (1 for those that started the mission).</summary>
        public int GetTurnOfSpawn(CharacterInstance unit) => _turnOfSpawn.TryGetValue(unit.UniqueId, out int turn) ? turn : 1;

        #region Records

        /// <summary>Records <paramref name="attack"/> as its attacker's (its synchronised partners' count in it): damage, hits and kills by target, the sync, the units fallen.</summary>
        public void RecordAttack(AttackContext attack)
        {
            var data = new UnitAttackData { weaponId = attack.Weapon?.Sheet.UniqueId, specialAction = attack.SpecialAction, synchronization = attack.ComplementaryAttacks.Count > 0 };
            UnitAttackTurnData turn = GetTurn(attack.Attacker.UniqueId, _flow.Turns);
            using (attack.PoolTargetsHitRecursive(out List<Target> targets))
            {
                foreach (Target target in targets)
                {
                    bool self = attack.Targets.Contains(target);
                    int index = data.damages.FindIndex(d => d.target == target.UniqueId);
                    SDamage damage = index >= 0 ? data.damages[index] : new SDamage { target = target.UniqueId };
                    damage.damageTotal += target.Damage;
                    if (self) damage.damageSelf += target.Damage;
                    if (index >= 0) data.damages[index] = damage;
                    else data.damages.Add(damage);
                    data.totalDamage += target.Damage;
                    data.totalDamageSelf += self ? target.Damage : 0;
                    if (target.Killed)
                    {
                        data.enemiesKilled++;
                        data.enemiesKilledSelf += self ? 1 : 0;
                        if (target.Unit != null) _turnOfDeath[target.UniqueId] = _flow.Turns;
                        // An enemy a special action moved this turn, killed in a synchronised attack.
                        if (attack.ComplementaryAttacks.Count > 0 && _enemyParty.AllInstances.Contains(target.Unit)
                            && _unitsMoved.Exists(m => m.target == target.UniqueId && m.turn == _flow.Turns)) RalfAchievement++;
                    }
                    turn.enemiesHitDistinct.AddNotNullNoDuplicate(target.UniqueId);
                }
            }
            foreach (Target dodged in attack.Targets.FindAll(t => t.Dodged))
            {
                data.damages.Add(new SDamage { target = dodged.UniqueId, dodge = dodged.Damage });
            }
            data.enemiesHit = data.damages.FindAll(d => d.damageTotal > 0).Count;
            data.enemiesHitSelf = data.damages.FindAll(d => d.damageSelf > 0).Count;
            turn.attacks.Add(data);
            if (!data.synchronization) return;
            var sync = new SSync { turn = _flow.Turns, attackers = new List<string> { attack.Attacker.UniqueId } };
            attack.ComplementaryAttacks.ForEach(a => sync.attackers.Add(a.Attacker.UniqueId));
            _syncs.Add(sync);
        }

        public void RecordStatus(CharacterInstance user, CharacterInstance target, Status status, EStatusTransaction type) =>
            _statusTransactions.Add(new SStatusTransaction { turn = _flow.Turns, user = user.UniqueId, target = target.UniqueId, status = status.UniqueId, type = type });

        /// <summary>Records an extra action <paramref name="unit"/> won this turn through <paramref name="ability"/>.</summary>
        public void RecordBonusAction(CharacterInstance unit, Abilities.Ability ability) =>
            _bonusActions.Add(new SBonusAction { turn = _flow.Turns, unit = unit.UniqueId, ability = ability.UniqueId });

        /// <summary>Records <paramref name="target"/> moved <paramref name="distance"/> tiles by a special action this turn.</summary>
        public void RecordSpecialActionMove(CharacterInstance target, int distance) =>
            _unitsMoved.Add(new SSpecialActionMove { target = target.UniqueId, distanceMoved = distance, turn = _flow.Turns });

        /// <summary>Records an enemy moved onto a mine.</summary>
        public void RecordEnemyMovedInMine() => EnemiesMovedInMine++;

        #endregion

        #region Queries

        /// <summary>The unit's attacks: this turn's (an entry, maybe empty) with <paramref name="currentTurn"/>, else every turn's.</summary>
        public void FillAttacks(CharacterInstance unit, bool currentTurn, List<UnitAttackTurnData> attacks)
        {
            if (currentTurn) attacks.Add(_attacks.Find(a => a.unit == unit.UniqueId && a.turn == _flow.Turns) ?? new UnitAttackTurnData { unit = unit.UniqueId, turn = _flow.Turns });
            else attacks.AddRange(_attacks.FindAll(a => a.unit == unit.UniqueId));
        }

        public PoolableList<UnitAttackTurnData> PoolAttacks(CharacterInstance unit, bool currentTurn, ref List<UnitAttackTurnData> attacks)
        {
            PoolableList<UnitAttackTurnData> pool = PoolableList<UnitAttackTurnData>.Pool(out attacks);
            FillAttacks(unit, currentTurn, attacks);
            return pool;
        }

        /// <summary>The damage <paramref name="unit"/> took (or dodged) from <paramref name="enemies"/>' attacks in the turns given.</summary>
        public PoolableList<SDamage> PoolDamagesSufferedByPlayer(CharacterInstance unit, CharacterParty enemies, List<int> turns, ref List<SDamage> damages)
        {
            PoolableList<SDamage> pool = PoolableList<SDamage>.Pool(out damages);
            foreach (UnitAttackTurnData turn in _attacks)
            {
                if (!turns.Contains(turn.turn) || !enemies.AllInstances.Exists(e => e.UniqueId == turn.unit)) continue;
                foreach (UnitAttackData attack in turn.attacks) damages.AddRange(attack.damages.FindAll(d => d.target == unit.UniqueId));
            }
            return pool;
        }

        public PoolableList<SSync> PoolSyncsThisTurn(out List<SSync> syncs) => PoolableList<SSync>.Pool(_syncs.FindAll(s => s.turn == _flow.Turns), out syncs);

        public PoolableList<SStatusTransaction> PoolStatusTransactions(out List<SStatusTransaction> transactions) => PoolableList<SStatusTransaction>.Pool(_statusTransactions, out transactions);

        public PoolableList<SSpecialActionMove> PoolUnitsMoved(out List<SSpecialActionMove> moves) => PoolableList<SSpecialActionMove>.Pool(_unitsMoved, out moves);

        public PoolableList<SBonusAction> PoolBonusActions(out List<SBonusAction> bonusActions) => PoolableList<SBonusAction>.Pool(_bonusActions, out bonusActions);

        /// <summary>Who last applied <paramref name="status"/> on <paramref name="unit"/>, and in which turn (-1, none).</summary>
        public CharacterInstance GetStatusSource(CharacterInstance unit, Status status, out int appliedTurn)
        {
            int index = _statusTransactions.FindLastIndex(t => t.type == EStatusTransaction.Applied && t.target == unit.UniqueId && t.status == status.UniqueId);
            appliedTurn = index >= 0 ? _statusTransactions[index].turn : -1;
            if (index < 0) return null;
            string user = _statusTransactions[index].user;
            return _playerParty.AllInstances.Find(u => u.UniqueId == user) ?? _enemyParty.AllInstances.Find(u => u.UniqueId == user);
        }

        #endregion

        public void Clear()
        {
            _turnOfDeath.Clear();
            _turnOfSpawn.Clear();
            _attacks.Clear();
            _syncs.Clear();
            _statusTransactions.Clear();
            _unitsMoved.Clear();
            _bonusActions.Clear();
            EnemiesMovedInMine = RalfAchievement = 0;
        }

        public void Restore(ExtraUnitsData data)
        {
            _turnOfDeath.Clear();
            data.deaths?.ForEach(d => _turnOfDeath[d.unitId] = d.turn);
        }

        public ExtraUnitsData Save()
        {
            ExtraUnitsData data = new ExtraUnitsData { deaths = new List<ExtraUnitsData.Death>(_turnOfDeath.Count) };
            foreach (KeyValuePair<string, int> pair in _turnOfDeath)
            {
                data.deaths.Add(new ExtraUnitsData.Death { unitId = pair.Key, turn = pair.Value });
            }
            return data;
        }

        private UnitAttackTurnData GetTurn(string unit, int turn)
        {
            UnitAttackTurnData data = _attacks.Find(a => a.unit == unit && a.turn == turn);
            if (data == null) _attacks.Add(data = new UnitAttackTurnData { unit = unit, turn = turn });
            return data;
        }
    }
}
