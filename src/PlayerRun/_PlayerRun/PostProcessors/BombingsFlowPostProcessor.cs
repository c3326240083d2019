/*
 * Applies a bombing penalty to the player party, chosen from steps keyed by how many missions the
 * current region has won. The step used is the first listed whose threshold has been reached.
 * PostProcess plays an air-strike animation that hits each non-assist party member with the step's
 * modifiers, while Restore applies the same modifiers at once without animation. TryGetBombings
 * reports the same lookup, plus how many wins remain before bombings start.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.SpecialActions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;
using UnityEngine.Serialization;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "BombingsFlowPostProcessor",
        menuName = "MetalSlug/PlayerRun/TacticMap/BombingsFlowPostProcessor")]
    internal class BombingsFlowPostProcessor : FlowPostProcessor
    {
        /// <summary>
        /// One bombing tier: once the region's won-mission count reaches missionsWon, its modifiers
        /// go onto each non-assist party member, and level is the bombing level reported for it.
        /// </summary>
        [System.Serializable]
        private class Step
        {
            public int missionsWon;
            public Modifiers modifiers;
            public int level = 1;
        }
        
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private AirStrikeAnimationEffect _airStrikeEffect;
        [SerializeField] private WeaponSystem _weaponSystem;
        /// <summary>
        /// Read only when run data has no campaign; a value of 0 or more replaces the region win
        /// count in the step lookup, and the default -1 leaves it unchanged.
        /// </summary>
        [SerializeField] private IntValueRef _overrideBombingLevel;
        [SerializeField] private CampaignRunData _runData;
        [SerializeField] private CharacterParty _playerParty;
        /// <summary>
        /// The lookup returns the first entry whose threshold is reached, so entries must run from
        /// highest missionsWon to lowest for the highest reached tier to be chosen.
        /// </summary>
        [SerializeField, FormerlySerializedAs("_modifiersEntries")] private List<Step> _modifiersSteps;
        
        [SerializeField] private Characteristic _maxHealth;
        [SerializeField] private bool _skipBombingsDuringBoss = true;

        /// <summary>
        /// Same step lookup and boss check as PostProcess, but the returned routine applies the
        /// modifiers without animation or hit feedback.
        /// </summary>
        internal bool Restore(out IEnumerator postProcess)
        {
            if (!TryGetStep(out var step))
            {
                postProcess = null;
                return false;
            }

            postProcess = RestoreRoutine(step);
            return true;
        }

        internal bool TryGetBombings(MissionSheet selectedMission, out int missionsLeftBeforeBombings,
            out int maxHpMalus, out int bombingsLevel)
        {
            // -1 in an out value means unknown; callers still get these when the method returns
            // false early.
            missionsLeftBeforeBombings = -1;
            maxHpMalus = -1;
            bombingsLevel = -1;

            if (selectedMission.IsNotNull())
            {
                if (selectedMission.IsBossMission)
                {
                    return false;
                }
            }

            if (TryGetSteeeep(out var step))
            {
                // Evaluates the step's maximum-health modifiers on a base of 0, so only the
                // modifiers' own effect is reported.
                maxHpMalus = step.modifiers.GetModifiedValue(_maxHealth, 0);
                bombingsLevel = step.level;
                return true;
            }

            var nextMissionWin = int.MaxValue;
            Step next = null;

            foreach (var s in _modifiersSteps)
            {
                if (s.missionsWon < nextMissionWin)
                {
                    next = s;
                    continue;
                }
            }

            if (next != null)
            {
                var win = _runData.GetCurrentRegionMissionWinCount();
                // Example: a step at 3 wins with 1 region win so far reports 2 missions left.
                missionsLeftBeforeBombings = next.missionsWon - win;
                bombingsLevel = next.level;
            }

            // False here means bombings are not active yet, even when missionsLeftBeforeBombings
            // and bombingsLevel were filled.
            return false;
        }

        protected override bool PostProcess(out IEnumerator postProcess)
        {
            if (!TryGetStep(out var step))
            {
                postProcess = null;
                return false;
            }

            postProcess = ApplyRoutine(step);
            return true;
        }

        private bool TryGetStep(out Step step)
        {
            // The ?. and == true make a missing tactic map count as having no boss.
            if (_skipBombingsDuringBoss && _flow.TacticMap?.HasBoss() == true)
            {
                step = null;
                return false;
            }

            return TryGetSteeeep(out step);
        }

        private IEnumerator ApplyRoutine(Step step)
        {
            // The pooled lists are returned when the using block ends, which is only after the
            // final wait on every hit routine.
            using (PoolableList<WaitForRentetorCoroutine>.Pool(out var routines))
            using (PoolableList<CharacterInstance>.Pool(out var targets))
            using (PoolableList<Node>.Pool(out var nodes))
            {
                FillValidTargets(targets);
                targets.FillNodes(nodes);

                // For each node the effect reports to this callback, a unit standing there is
                // removed from targets so it cannot be hit twice, and its Hit routine is collected
                // for the final wait.
                var animation = CoroutineHelper.StartCoroutine(_airStrikeEffect.Run(nodes, n =>
                    {
                        if (!TryGet(targets, n, out var unit))
                        {
                            return;
                        }
                        
                        targets.Remove(unit);
                        CoroutineHelper.StartAndAddRoutine(Hit(unit, step), routines);
                    })
                );

                yield return animation;

                // Anyone the animation never reached is still hit afterwards, so every target
                // takes the modifiers once.
                if (!targets.IsNullOrEmpty())
                {
                    foreach (var u in targets)
                    {
                        CoroutineHelper.StartAndAddRoutine(Hit(u, step), routines);
                    }
                }

                yield return CoroutineHelper.WaitForRoutines(routines);
            }
        }

        /// <summary>
        /// Nothing here yields before finishing, so all modifiers are applied the first time the
        /// routine is advanced.
        /// </summary>
        private IEnumerator RestoreRoutine(Step step)
        {
            using (PoolableList<CharacterInstance>.Pool(out var targets))
            {
                FillValidTargets(targets);

                if (ListExtensions.IsNullOrEmpty(targets))
                {
                    yield break;
                }

                foreach (var unit in targets)
                {
                    Apply(unit, step);
                }
            }
        }

        /// <summary>
        /// Assist members of the party are never bombed.
        /// </summary>
        private void FillValidTargets(List<CharacterInstance> targets)
        {
            foreach (var unit in _playerParty.AllInstances)
            {
                if (!_playerParty.IsAssist(unit))
                {
                    targets.Add(unit);
                }
            }
        }

        private IEnumerator Hit(CharacterInstance unit, Step entry)
        {
            // Damage is the HP drop the modifiers caused, floored at 0; e.g. 30 HP falling to 18
            // shows 12, and a rise shows 0.
            var oldHP = unit.HP;
            Apply(unit, entry);

            var newHP = unit.HP;
            var damage = Mathf.Max(0, oldHP - newHP);
            
            // Feedback runs alongside the hit or death animation and is awaited last.
            var routine = CoroutineHelper.StartCoroutine(DamageFeedbackController.FeedbackHit(unit, damage));

            if (unit.Alive)
            {
                yield return unit.PlayHit(EDirection.None, _weaponSystem.AttackerWeaponAnimationSuffix);
            }
            else
            {
                yield return unit.PlayDeath(EDirection.None, _weaponSystem.AttackerWeaponAnimationSuffix, ECanRevive.No);
            }

            yield return routine;
        }

        private void Apply(CharacterInstance unit, Step entry)
        {
            unit.AddModifiers(entry.modifiers, true);
        }

        private bool TryGet(List<CharacterInstance> units, Node node, out CharacterInstance unit)
        {
            foreach (var u in units)
            {
                if (u.CurrentNode == node)
                {
                    unit = u;
                    return true;
                }
            }
            unit = null;
            return false;
        }

        private bool TryGetSteeeep(out Step step)
        {
            var win = _runData.GetCurrentRegionMissionWinCount();

            // Outside play mode no step is ever reported.
            if (!Application.isPlaying)
            {
                step = null;
                return false;
            }

            if (!_runData.TryGetCampaign(out _))
            {
                var overrideLevel = _overrideBombingLevel.SafeGetOrDefault(-1);

                if (overrideLevel >= 0)
                {
                    win = overrideLevel;
                }
            }

            // Example with steps ordered 6, 3, 1 and 4 wins: 6 fails, 3 matches and is returned.
            // With 0 wins no step matches.
            foreach (var s in _modifiersSteps)
            {
                if (s.missionsWon <= win)
                {
                    step = s;
                    return true;
                }
            }

            step = default;
            return false;
        }

        private void SortSteps()
        {
            // Orders steps from most to fewest missionsWon, the order the lookup relies on.
            _modifiersSteps.Sort((a, b) => b.missionsWon.CompareTo(a.missionsWon));
        }

        private bool ValidateSteps(List<Step> steps)
        {
            // Returns true only when missionsWon strictly decreases along the list; an equal or
            // larger value after any step fails, and an empty list passes.
            var lastStep = int.MaxValue;

            foreach (var step in steps)
            {
                if (lastStep > step.missionsWon)
                {
                    lastStep = step.missionsWon;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
    }
}
