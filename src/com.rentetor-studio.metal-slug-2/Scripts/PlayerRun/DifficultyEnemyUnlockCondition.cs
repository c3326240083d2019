/*
 * Enemy unlock condition that is valid unless the currently referenced difficulty appears in the
 * excluded list. A null or empty list always validates.
 */
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class DifficultyEnemyUnlockCondition : EnemyUnlockCondition
    {
        [SerializeField]
        private DifficultySettingReference _difficultyReference;

        [SerializeField]
        private List<DifficultySetting> _difficultiesExcludedFrom;

        public override bool IsValid()
        {
            if(!_difficultiesExcludedFrom.IsNullOrEmpty() && _difficultiesExcludedFrom.Contains(_difficultyReference.Object))
                return false;

            return true;
        }
    }
}
