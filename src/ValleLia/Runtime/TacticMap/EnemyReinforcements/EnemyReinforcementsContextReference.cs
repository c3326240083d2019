/*
 * An asset type holding an EnemyReinforcementsContext through the Reference base, with no members
 * of its own.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.EnemyReinforcements
{
    [CreateAssetMenu(fileName = "EnemyReinforcementsContextReference", menuName = "ValleLia/TacticMap/EnemyReinforcementsContextReference")]
    public class EnemyReinforcementsContextReference : Reference<EnemyReinforcementsContext>
    {
    }
}
