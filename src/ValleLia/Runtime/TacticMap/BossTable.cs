using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The game's boss table: the map's boss is saved as the phase it fights as (its unit's sheet), where it stands.</summary>
    [CreateAssetMenu(fileName = "BossTable", menuName = "ValleLia/TacticMap/BossTable")]
    public class BossTable : AbstractBossTable
    {
        public override BossData Save(TacticMapGraph tacticMap, BossInstance boss) => new BossData(boss);
    }
}
