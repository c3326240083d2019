using UnityEngine;
using Values;

namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>The enemies that can appear in the run's missions (set when the party is set up).</summary>
    [CreateAssetMenu(fileName = "UnlockedEnemiesContext", menuName = "ValleLia/LevelBuilding/UnlockedEnemiesContext")]
    public class UnlockedEnemiesContext : ListValue<EnemySheet>
    {
        public void Unlock(EnemySheet enemy)
        {
            if (!GetValue.Contains(enemy)) Add(enemy);
        }
    }
}
