using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>An enemy's character sheet, with the conditions under which it appears in a run's missions.</summary>
    [CreateAssetMenu(fileName = "EnemySheet", menuName = "ValleLia/LevelBuilding/EnemySheet")]
    public class EnemySheet : CharacterSheet
    {
        [SerializeField] private List<EnemyUnlockCondition> _unlockConditions = new List<EnemyUnlockCondition>();

        /// <summary>True when every unlock condition holds (always, with none).</summary>
        public bool IsUnlocked() => _unlockConditions.TrueForAll(condition => condition == null || condition.IsValid());
    }
}
