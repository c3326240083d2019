/*
 * Decides whether a narration line fires, based on the attacks that player units have recorded in
 * the current tactic-map turn. Compute copies the configured entries and can shuffle them. For
 * each entry, PoolAttackDatas gathers filtered per-unit attack data from _unitsData, and GetValue
 * scores it. The first entry that reaches its threshold, has not yet fired this turn and passes
 * its probability roll makes Compute return true. State carries across calls and is reset when
 * _flow.Turns changes, and GetOwner exposes the speaker that was picked while gathering.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "SharedAttackDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/SharedAttackDialogCondition")]
    class SharedAttackDialogCondition : SavableDialogCondition, ICharacterOwner
    {
        private enum EConditionType
        {
            SingleAttack,
            Turn,
        }

        private enum ECharacterFilter
        {
            PlayerTeam,
            Specific,
        }
        
        private enum EWeaponFilter
        {
            Specific,
            Any,
        }

        private enum EAttackType
        {
            Standard,
            SpecialAction,
            Any,
        }

        private enum EAttacker
        {
            Self,
            IncludeSync,
        }

        private enum EValueType
        {
            DamageDone,
            TargetsHitCount,
            TargetsKilledCount,
            TargetsHitCountUnique,
            AttacksCount,
            DamageDoneSingleTarget,
        }

        private enum EOwner
        {
            Caster,
            Target,
        }

        /// <summary>
        /// One configured rule: which attacker, which weapons and attack kind to count, how to
        /// score them, the threshold, a percent chance and an optional speaker override.
        /// </summary>
        [Serializable]
        private class SEntry
        {
            /// <summary>
            /// Percent chance passed to RandomHelper.Roll100 once the threshold is met.
            /// </summary>
            public int probability = 100;
            public bool overrideSpeaker;
            public CharacterSheet speaker;
            public ECharacterFilter attackerFilter;
            public CharacterSheet attackerSheet;
            public EWeaponFilter weaponFilter = EWeaponFilter.Any;
            public List<WeaponSheet> eligibleWeapons;
            public EConditionType condition;
            public EAttackType attackType;
            public EAttacker attacker;
            public EValueType valueType;
            /// <summary>
            /// Threshold: the summed score of all eligible units must be at least this value.
            /// </summary>
            public int value = 8;
        }

        [SerializeField] private UnitsTrackedData _unitsData;
        [SerializeField] private TacticMapFlowManager _flow;
        
        [Header("Players")]
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private List<SEntry> _conditions;
        [SerializeField] bool _shuffleConditionsBeforeCheck = true;

        /// <summary>
        /// Target ids already counted by TargetsHitCountUnique. It is cleared only at the start of
        /// Compute, so within one call a target counted for one unit or entry is not counted again
        /// for another.
        /// </summary>
        private List<string> _distincTargets; 
        private List<string> DistinctTargets => _distincTargets ?? (_distincTargets = new List<string>(10));

        /// <summary>
        /// Entries that have fired this turn, so each entry fires at most once per turn.
        /// </summary>
        private List<SEntry> _triggeredConditions;
        
        private List<SEntry> TriggeredConditions => _triggeredConditions ?? (_triggeredConditions = new List<SEntry>());

        /// <summary>
        /// Last seen value of _flow.Turns, used to detect a new turn.
        /// </summary>
        private int _turnCount;

        /// <summary>
        /// Per unit, the attacks already seen by earlier non-firing checks this turn. SingleAttack
        /// entries strip these so that only new attacks count.
        /// </summary>
        private Dictionary<CharacterInstance, List<UnitAttackData>> _previousAttacks;
        private Dictionary<CharacterInstance, List<UnitAttackData>> PreviousAttacks => _previousAttacks ?? (_previousAttacks = new Dictionary<CharacterInstance, List<UnitAttackData>>());
        /// <summary>
        /// Attacks gathered during the current call. They are merged into PreviousAttacks only when
        /// Compute returns false.
        /// </summary>
        private Dictionary<CharacterInstance, List<UnitAttackData>> _previousAttacksTemp;
        private Dictionary<CharacterInstance, List<UnitAttackData>> PreviousAttacksTemp => _previousAttacksTemp ?? (_previousAttacksTemp = new Dictionary<CharacterInstance, List<UnitAttackData>>());

        private CharacterSheet Owner { get; set; }
        
        protected override bool Compute()
        {
            // Cleared so that a speaker from an earlier call cannot leak into this one.
            Owner = null;
            
            DistinctTargets.Clear();
            PreviousAttacksTemp.Clear();

            // On a new turn, the remembered attacks and fired entries are dropped, so every entry
            // can fire again.
            if (_flow.Turns != _turnCount)
            {
                PreviousAttacks.Clear();
                _turnCount = _flow.Turns;
                TriggeredConditions.Clear();
            }
            
            // Works on a copy so that shuffling never reorders the serialized list.
            List<SEntry> conditions = new List<SEntry>();
            conditions.AddRange(_conditions);
            
            if (_shuffleConditionsBeforeCheck && _conditions.Count > 1)
            {
                conditions.Shuffle();
            }

            foreach (SEntry entry in conditions)
            {
                int amount = 0;

                List<UnitAttackTurnData> attackDatas;
                // Disposing the returned pool releases the pooled list once the entry has been
                // scored.
                using (PoolAttackDatas(entry, out attackDatas))
                {
                    foreach (UnitAttackTurnData data in attackDatas)
                    {
                        // Scores are summed across units. Example: two units scoring 5 and 4 give
                        // 9, which meets the default threshold of 8.
                        amount += GetValue(entry, data);
                    }

                    if (amount >= entry.value
                        && !TriggeredConditions.Contains(entry)
                        && RandomHelper.Roll100(entry.probability))
                    {
                        TriggeredConditions.Add(entry);
                        // Returning here skips the merge below, so the attacks of this call still
                        // count as new at the next check.
                        return true;
                    }
                }
            }
            
            PreviousAttacks.AddRange(PreviousAttacksTemp);
            return false;
        }

        public CharacterSheet GetOwner()
        {
            return Owner;
        }
        
        /// <summary>
        /// Builds one filtered UnitAttackTurnData per eligible unit with remaining attacks and sets
        /// Owner. Owner is reset per entry, so after Compute fires it belongs to the firing entry.
        /// </summary>
        private PoolableList<UnitAttackTurnData> PoolAttackDatas(SEntry entry, out List<UnitAttackTurnData> attackDatas)
        {
            PoolableList<UnitAttackTurnData> pool = PoolableList<UnitAttackTurnData>.Pool(out attackDatas);

            List<CharacterInstance> eligiblePlayers = new List<CharacterInstance>();
            Owner = null;
            switch (entry.attackerFilter)
            {
                case ECharacterFilter.PlayerTeam:
                    // Whole party: Owner stays null until a unit with non-synchronized attacks is
                    // found below.
                    eligiblePlayers.AddRangeNotNullNoDuplicate(_playerParty.Instances);
                    break;
                case ECharacterFilter.Specific:
                    CharacterInstance attacker;
                    // The specific attacker must be in the party. Otherwise an empty list is
                    // returned and the entry scores 0.
                    if (entry.attackerSheet.IsNotNull() && _playerParty.Instances.TryGetUnitBySheet(entry.attackerSheet, out attacker))
                    {
                        eligiblePlayers.AddNotNullNoDuplicate(attacker);
                        Owner = entry.overrideSpeaker && entry.speaker.IsNotNull() ? entry.speaker : attacker.Sheet;
                    }
                    else 
                    {
                        return pool;
                    }
                    break;
                default:
                    break;
            }
            
            foreach (CharacterInstance playerUnit in eligiblePlayers)
            {
                List<UnitAttackData> previousAttacks = new List<UnitAttackData>();
                if (PreviousAttacks.ContainsKey(playerUnit))
                {
                    previousAttacks.AddRange(PreviousAttacks[playerUnit]);
                }
                else
                {
                    // Registers the unit so that later calls find an entry for it.
                    PreviousAttacks.Add(playerUnit, new List<UnitAttackData>());
                }
                
                List<UnitAttackTurnData> turnDatasCurrent = new List<UnitAttackTurnData>();
                // Only the first filled entry, turnDatasCurrent[0], is read below.
                _unitsData.FillAttacks(playerUnit, true, turnDatasCurrent);

                List<UnitAttackData> attacks = new List<UnitAttackData>();
                attacks.AddRange(turnDatasCurrent[0].attacks);

                if (entry.condition == EConditionType.SingleAttack)
                {
                    // SingleAttack removes attacks already seen, so only attacks made since the
                    // last non-firing check are scored. Turn entries keep every attack of the
                    // turn.
                    attacks.RemoveRange(previousAttacks);
                }

                // Accumulates across entries within one call. The first time a unit appears, its
                // full current attack list is stored.
                if (PreviousAttacksTemp.ContainsKey(playerUnit))
                {
                    PreviousAttacksTemp[playerUnit].AddRangeNotNullNoDuplicate(attacks);
                }
                else
                {
                    PreviousAttacksTemp.Add(playerUnit, new List<UnitAttackData>(turnDatasCurrent[0].attacks));
                }

                bool isSync;
                // A unit whose attacks include a synchronized one is skipped unless the entry uses
                // IncludeSync. Units with no remaining attacks are skipped too.
                if (CheckSync(entry, attacks, out isSync) && !attacks.IsNullOrEmpty())
                {
                    if (!isSync)
                    {
                        // With PlayerTeam, the first unit found with only non-synchronized attacks
                        // becomes the speaker.
                        if (Owner.IsNull())
                        {
                            Owner = entry.overrideSpeaker && entry.speaker.IsNotNull() ? entry.speaker : playerUnit.Sheet;
                        }
                    }
                    UnitAttackTurnData filtered = new UnitAttackTurnData { unit = turnDatasCurrent[0].unit, turn = turnDatasCurrent[0].turn };
                    filtered.attacks.AddRange(attacks);
                    // Keeps only distinct enemies that were actually damaged by the remaining
                    // attacks.
                    filtered.enemiesHitDistinct.AddRange(turnDatasCurrent[0].enemiesHitDistinct.FindAll(target => attacks.Exists(a => a.damages.Exists(d => d.target == target))));
                    attackDatas.Add(filtered);
                }
            }

            return pool;
        }

        /// <summary>
        /// Returns false as soon as a synchronized attack is met and the entry is not IncludeSync.
        /// isSync reports whether any synchronized attack was seen.
        /// </summary>
        private bool CheckSync(SEntry entry, List<UnitAttackData> unitAttackDatas, out bool isSync)
        {
            isSync = false;
            foreach (UnitAttackData data in unitAttackDatas)
            {
                if (data.synchronization)
                {
                    isSync = true;
                    if (entry.attacker != EAttacker.IncludeSync)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// For the per-attack value types, the result is the best single attack, not a sum.
        /// Example: damages 3 and 6 give 6. Lists from PoolAttackDatas are never empty, so max does
        /// not stay at int.MinValue.
        /// </summary>
        private int GetValue(SEntry entry, UnitAttackTurnData data)
        {
            if (entry.valueType == EValueType.TargetsHitCountUnique)
            {
                return TargetHitsCountUnique(data);
            }
            else if (entry.valueType == EValueType.DamageDoneSingleTarget)
            {
                return DamageDoneSingleTarget(entry, data);
            }
            else
            {
                int max = int.MinValue;
                int total = 0;
                foreach (UnitAttackData unitAttackData in data.attacks)
                {
                    int value = GetValue(entry, unitAttackData);
                    max = Mathf.Max(max, value);
                    total += value;
                }
                return max;
            }
        }

        /// <summary>
        /// Invalid attacks score 0. Self uses the attacker's own fields, and IncludeSync uses the
        /// totals.
        /// </summary>
        private int GetValue(SEntry entry, UnitAttackData data)
        {
            if (!ValidAttack(entry, data))
            {
                return 0;
            }
            bool self = entry.attacker == EAttacker.Self;
            switch (entry.valueType)
            {
                case EValueType.DamageDone:
                    return self ? data.totalDamageSelf : data.totalDamage;
                case EValueType.TargetsHitCount:
                    return self ? data.enemiesHitSelf : data.enemiesHit;
                case EValueType.TargetsKilledCount:
                    return self ? data.enemiesKilledSelf : data.enemiesKilled;
                case EValueType.AttacksCount:
                    return 1;
            }

            // TargetsHitCountUnique and DamageDoneSingleTarget are handled by the turn-level
            // overload.
            return 0;
        }

        private bool ValidAttack(SEntry entry, UnitAttackData data)
        {
            return IsValidWeapon(entry, data) && IsValidType(entry, data);
        }
        private bool IsValidType(SEntry entry, UnitAttackData data)
        {
            switch (entry.attackType)
            {
                case EAttackType.SpecialAction: return data.specialAction;
                case EAttackType.Standard: return !data.specialAction;
                default: return true;
            }
        }
        
        /// <summary>
        /// Specific matches each listed sheet's UniqueId against data.weaponId, so an empty list
        /// rejects every attack.
        /// </summary>
        private bool IsValidWeapon(SEntry entry, UnitAttackData data)
        {
            switch (entry.weaponFilter)
            {
                case EWeaponFilter.Specific:
                    foreach (WeaponSheet weapon in entry.eligibleWeapons)
                    {
                        if (weapon.UniqueId == data.weaponId)
                        {
                            return true;
                        }
                    }
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Counts the ids not yet in DistinctTargets and records them there.
        /// </summary>
        private int TargetHitsCountUnique(UnitAttackTurnData data)
        {
            int amount = 0;
            
            foreach (string s in data.enemiesHitDistinct)
            {
                if (!DistinctTargets.Contains(s))
                {
                    amount++;
                    DistinctTargets.Add(s);
                }
            }

            return amount;
        }
        
        /// <summary>
        /// Tracks two measures over the valid attacks. max is the highest total damage on one
        /// target summed across attacks, used for Turn. maxCumulated is the highest damage on one
        /// target within a single attack, used for SingleAttack. Example: hits of 4 and 5 on target
        /// A give 9 for Turn and 5 for SingleAttack.
        /// </summary>
        private int DamageDoneSingleTarget(SEntry entry, UnitAttackTurnData data)
        {
            int max = 0;
            int maxCumulated = 0;
            using (PoolableDictionary<string, int>.Pool(out Dictionary<string, int> dmgPerTarget))
            using (PoolableDictionary<string, int>.Pool(out Dictionary<string, int> maxDmgPerTarget))
            {
                foreach (UnitAttackData unitAttackData in data.attacks)
                {
                    if (!ValidAttack(entry, unitAttackData))
                    {
                        continue;
                    }

                    foreach (SDamage damage in unitAttackData.damages)
                    {
                        dmgPerTarget.AddInt(damage.target, damage.damageTotal);
                        int lastDmg;
                        maxDmgPerTarget.TryGetValue(damage.target, out lastDmg);
                        maxDmgPerTarget[damage.target] = Mathf.Max(lastDmg, damage.damageTotal);
                        maxCumulated = Mathf.Max(maxCumulated, maxDmgPerTarget[damage.target]);
                    }
                }

                foreach (int value in dmgPerTarget.Values)
                {
                    max = Mathf.Max(max, value);
                }
            }

            switch (entry.condition)
            {
                case EConditionType.SingleAttack:
                    return maxCumulated;
                default:
                    return max;
            }
        }
    }
}
