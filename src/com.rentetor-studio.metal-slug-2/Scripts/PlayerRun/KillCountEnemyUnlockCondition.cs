/*
 * Enemy unlock condition that validates once the summed macro kill counts of the listed enemy
 * sheets reach the required count. Missing macro data or an empty list always validates.
 */
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.PlayerRun;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class KillCountEnemyUnlockCondition : EnemyUnlockCondition
    {
        [SerializeField]
        private MacroData _macro;

        [SerializeField]
        private List<EnemySheet> _toKill;

        [SerializeField]
        private int _requiredKillCount = 10;

        public override bool IsValid()
        {
            if(_macro.IsNull() || _toKill.IsNullOrEmpty())
                return true;

            int killCount = 0;

            foreach(var enemy in _toKill)
            {
                killCount += _macro.EnemyKillCount(enemy.UniqueId);
            }

            // For example, 4 and 7 kills against a requirement of 10 gives 11 and passes; a sheet
            // listed twice is counted twice.
            return killCount >= _requiredKillCount;
        }

    }
}
