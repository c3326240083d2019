using System.Collections.Generic;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    // Triggered when the player is attacked by the enemy for the Nth time in the last X turns.
    internal class DodgeTutorialAttackCondition : CharacterNarrationReactionAttackCondition
    {
        /// <summary>
        /// Per-graph state. A change of hash code is treated as a new mission.
        /// </summary>
        private class TriggerCache
        {
            public int graphHashcode;
            // Cooldown value
            public int latestTriggerTurn;
        }

        [SerializeField]
        int _occurencesBeforeTrigger = 2;
        [SerializeField]
        int _maxTurnDelta = 1;
        [SerializeField]
        int _maxDodge = 1;
        [SerializeField]
        TacticMapFlowManager _flow;
        [SerializeField]
        CharacterParty _playerParty;
        [SerializeField]
        CharacterParty _enemyParty;
        [SerializeField]
        UnitsTrackedData _unitsData;
        // An occurence can't appear more than once every X turns
        [SerializeField]
        int _turnsCooldown = 1;

        [SerializeField]
        SavableDialogCondition _wonOneRun;

        private TriggerCache _cache;

        private TriggerCache Cache => _cache ??= new();

        private enum ESpeaker
        {
            ClosestPlayer,
            Attacker
        }

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            // Once _wonOneRun holds, this tutorial never fires again.
            if(_wonOneRun.IsNotNull() && _wonOneRun.Evaluate())
                return false;

            // Invalidate cache when a new graph is set, which indicate a new mission which may have different turn counts.
            if(Cache.graphHashcode != attack.Graph.GetHashCode())
            {
                Cache.graphHashcode = attack.Graph.GetHashCode();
                // Zero means never triggered, so the cooldown check below is skipped.
                Cache.latestTriggerTurn = 0;
            }

            // Cooldown check
            var cooldown = _flow.Turns - Cache.latestTriggerTurn;
            // Example: with _turnsCooldown 1 and a trigger on turn 3, turn 4 is blocked and turn 5
            // can fire. A trigger on turn 0 starts no cooldown.
            if(Cache.latestTriggerTurn > 0 && cooldown <= _turnsCooldown)
                return false;

            var valid = Valid();
            if(valid)
                Cache.latestTriggerTurn = _flow.Turns;

            return valid;
        }

        private PoolableList<int> PoolValidTurns(out List<int> turns)
        {
            var pool = PoolableList<int>.Pool(out turns);
            // The window is inclusive: turn 5 with _maxTurnDelta 1 gives [4, 5]. Early turns can
            // yield zero or negative entries.
            for(int i = _flow.Turns - _maxTurnDelta; i <= _flow.Turns; i++)
            {
                turns.Add(i);
            }
            return pool;
        }
        
        // Check the amount of player units that suffered damage in the valid turns.
        private bool Valid()
        {
            // Reused by ref for each unit's damage list.
            List<SDamage> damages = default;
            using(PoolValidTurns(out var validTurns))
            using(_playerParty.PoolActualPlayerUnits(out var playerUnits))
            {
                int validUnitCount = 0;
                foreach(var unit in playerUnits)
                {
                    using(_unitsData.PoolDamagesSufferedByPlayer(unit, _enemyParty, validTurns, ref damages))
                    {
                        foreach(var damage in damages)
                        {
                            // A record counts when it dealt damage and its dodge value is at most
                            // _maxDodge.
                            if(damage.damageTotal > 0 && damage.dodge <= _maxDodge)
                            {
                                validUnitCount++;
                                // Each unit counts once, so skip the rest
                                break;
                            }
                        }
                    }
                }
                // _occurencesBeforeTrigger counts distinct player units, not hits, so the default
                // of 2 needs two different units damaged within the window.
                if(validUnitCount >= _occurencesBeforeTrigger)
                {
                    Cache.latestTriggerTurn = _flow.Turns;
                    return true;
                }
                return false;
            }
        }
    }
}
