using UnityEngine;

namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>A boss's character sheet (or a boss phase's).</summary>
    [CreateAssetMenu(fileName = "BossSheet", menuName = "ValleLia/LevelBuilding/BossSheet")]
    public class BossSheet : EnemySheet
    {
    }
}
